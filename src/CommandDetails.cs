using System.Web;

namespace ADP1047_Project
{
    /// <summary>
    /// One chip command's attributes. Each property reads and writes a public field directly, so
    /// setting either changes the same value.
    /// </summary>
    class CommandDetails
    {
        public string name;
        public string code;
        public string type;
        public string imageSrc;
        public bool visibility;
        /// <summary>
        /// Bit count, default value and register address stay strings, never parsed or checked
        /// here; any text or null is accepted.
        /// </summary>
        public string noOfBits;
        public string defaultval;
        public string regAdd;

        public string Command_name
        {
            get { return this.name; }
            set { this.name = value; }
        }
        public string Command_code
        {
            get { return this.code; }
            set { this.code = value; }
        }
        public string Command_type
        {
            get { return this.type; }
            set { this.type = value; }
        }
        public bool Command_IsVisible
        {
            get { return this.visibility; }
            set { this.visibility = value; }
        }
        public string TableImage
        {
            get { return this.imageSrc; }
            set { this.imageSrc = value; }
        }
        public string RegAdd
        {
            get { return this.regAdd; }
            set { this.regAdd = value; }
        }

        public string NoOfBits
        {
            get { return this.noOfBits; }
            set { this.noOfBits = value; }
        }

        public string DefaultValue
        {
            get { return this.defaultval; }
            set { this.defaultval = value; }
        }
    }
}
