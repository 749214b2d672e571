namespace Vortex.Data
{
    /// <summary>
    /// Names of the tags and attributes used by the content XML format. The fields are static but
    /// not readonly, so assigning one changes it for every user in the process. Without an access
    /// modifier, the class is internal to its assembly.
    /// </summary>
    class Constants
    {
        public Constants() { }
        
       // --- technical tags ---
        public static string CONTENT_TAGNAME = "Content"; // root element 
        public static string NAMESPACE_TAGNAME = "Namespace"; // contains child entries from other namespace which override current 
        public static string CONST_TAGNAME = "Const"; // Constant value which can be used anywhere in xml definitions. '$(const_name)' syntax must be used to pick the constant value from anywhere in xml. Constant must be declared in the 'Const' element.
        public static string BUILDER_TAGNAME = "Builder"; // for content builders
        public static string INCLUDE_TAGNAME = "Include"; // for content includes
        public static string OBJECT_UPDATE_TAGNAME = "Update-Object"; // update previously defined entry
        public static string PROPERTY_TAGNAME = "Property"; // For setting up property values
        public static string PROPERTY_ALT_TAGNAME = "Prop"; // Short for Property

		// --- technical attributes ---
        public static string ID_ATTRIBUTE = "id"; // description of content unit
		public static string NAME_ATTRIBUTE = "name"; // name of content unit
		public static string VALUE_ATTRIBUTE = "value"; // value of element/attribute
		public static string FILE_ATTRIBUTE = "file"; // file name
        public static string REF_ATTRIBUTE = "ref"; // reference to lready parsed entity

        public static string UNNAMED_ENTITYID_PREFIX = "__context_unnamed_"; // prefix for unnamed resource containers
    }
}
