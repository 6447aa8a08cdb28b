/*
 * Keeps three strings given to the constructor and exposes them through read-only properties, with
 * no way to change them afterwards.
 */
namespace IBookComposer.Data
{
    internal class LicenceData
    {
        internal string Ean
        {
            get { return this.ean; }
        }
        internal string Id
        {
            get { return this.id; }

        }
        internal string Name
        {
            get { return this.name;  }
        }

        private string ean = "";
        private string id = "";
        private string name = "";

        /// <summary>
        /// Arguments are stored unchecked, so a null replaces the empty default.
        /// </summary>
        internal LicenceData(string ean, string id, string name)
        {
            this.ean = ean;
            this.id = id;
            this.name = name;
        }
    }
}
