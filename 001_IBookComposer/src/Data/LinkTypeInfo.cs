/*
 * Holds a link type with a name and a visibility flag; type and name are fixed once the
 * constructor runs and read-only afterwards, while Visible alone can be changed later.
 */
namespace IBookComposer.Data {
    
    
    internal class LinkTypeInfo {
        
        private LinkTypeEnum type;
        
        private string name;
        
        private bool visible;
        
        internal LinkTypeEnum Type {
            get {
                return this.type;
            }
        }
        
        internal string Name {
            get {
                return this.name;
            }
        }
        
        internal bool Visible {
            get {
                return this.visible;
            }
            set {
                this.visible = value;
            }
        }
        
        /// <summary>
        /// Stores the arguments unchecked, so a null name is kept as is.
        /// </summary>
        internal LinkTypeInfo(LinkTypeEnum type, string name, bool visible) {
            this.type = type;
            this.name = name;
            this.visible = visible;
        }
    }
}
