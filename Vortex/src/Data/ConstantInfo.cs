/*
 * Holds one constant's name and value, fixed at construction. ConstantMap keys its table by Name,
 * so a later constant with the same name replaces the earlier value.
 */
namespace Vortex.Data
{
    /// <summary>
    /// A constant declared by a &lt;Const&gt; tag.
    /// </summary>
    public class ConstantInfo
    {
        #region Constructors

        public ConstantInfo(string name, string value)
        {
            m_name = name;
            m_value = value;
        }

        #endregion

        #region Properties

        public string Name
        {
            get { return m_name; }
        }

        public string Value
        {
            // The text put in place of each $(name); it is not scanned again for further
            // references.
            get { return m_value; }
        }

        #endregion

        #region Data

        private string m_name;
        private string m_value;

        #endregion
    }
}
