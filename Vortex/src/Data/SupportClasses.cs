using System.Reflection;

namespace Vortex.Data
{
  /// <summary>
  /// Information about namespace
  /// </summary>
  internal class NamespaceInfo
  {
    #region Constructors
    public NamespaceInfo(string name)
    {
      m_name = name;
    }
    #endregion

    #region Properties
    public string Name
    {
      get { return m_name; }
    }
    #endregion

    #region Data members
    private string m_name;
    #endregion
  }

  /// <summary>
  /// EntityConstructorInfo is used to invoke entity constructor and provide constructor parameters
  /// </summary>
  internal class EntityConstructorInfo : EntityMethodInfo
  {
    #region Consructors
    /// <summary>
    /// Constructor has only parameter arguments, tag name can't be defined
    /// </summary>
    public EntityConstructorInfo(ConstructorInfo constructorInfo)
      : base(constructorInfo)
    {
      // The base constructor runs first and sets HasValueArgument from the parameters. A
      // constructor that needs value arguments is rejected here.
      m_constructorInfo = constructorInfo;
      if (this.HasValueArgument)
      {
        throw new EntityMappingException("Entity constructor can't have value arguments");
      }
    }

    #endregion
    #region Properties
    public ConstructorInfo ConstructorRef
    {
      get { return m_constructorInfo; }
    }
    #endregion
    #region Methods
    /// <summary>
    /// Arguments must match the constructor parameters in order and count.
    /// </summary>
    public object CreateObject(object[] arguments)
    {
      return m_constructorInfo.Invoke(arguments);
    }
    #endregion

    #region Data members
    private ConstructorInfo m_constructorInfo;
    #endregion
  }
}
