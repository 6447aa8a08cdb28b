-- Schema of the book database (<book>.wcd), built into the templates BaseDB.mdb and
-- BaseLayerDB.mdb by BookDatabase.targets. The files are SQLite, read through stubs/OleDb.
-- Column order is what the readers' indexes expect; the declared types give the values the
-- types the code casts to: INTEGER -> Int32, BOOLEAN -> Boolean, TINYINT -> Byte,
-- DOUBLE -> Double, TEXT -> String. IDs are autonumbers that are never reused.

CREATE TABLE Layer (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Visibility BOOLEAN DEFAULT 0,
    ColorR TINYINT,
    ColorG TINYINT,
    ColorB TINYINT,
    Name TEXT,
    Locked BOOLEAN DEFAULT 0
);

CREATE TABLE Link (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Page INTEGER,
    Layer INTEGER,
    Type INTEGER,
    Path TEXT,
    NavPage INTEGER,
    Ean TEXT,
    X1 DOUBLE,
    Y1 DOUBLE,
    LinkNr INTEGER,
    Stripe BOOLEAN DEFAULT 0,
    TextInfo TEXT,
    OfflineFile TEXT
);

CREATE TABLE AddedLink (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    LinkID INTEGER,
    Type INTEGER,
    Path TEXT,
    NavPage INTEGER,
    Ean TEXT,
    TextInfo TEXT,
    OfflineFile TEXT
);

CREATE TABLE Rectangle (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    LinkID INTEGER,
    X1 DOUBLE,
    Y1 DOUBLE,
    X2 DOUBLE,
    Y2 DOUBLE
);

CREATE TABLE Corner (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    LinkID INTEGER,
    Type INTEGER,
    X DOUBLE,
    Y DOUBLE
);
