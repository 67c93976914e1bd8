/*
 * Wraps SolidWorks user-preference enum values in small classes that share the abstract
 * PreferenceType base, one class per enum kind. A preference can therefore be passed around as the
 * base type while its concrete class shows which kind of preference it names. Each subclass stores
 * the value given to its constructor in a property that cannot be changed from outside the class.
 */
using SolidWorks.Interop.swconst;


namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility.UserPreferences
{
  public abstract class PreferenceType
  {
    #region Constructor
    /// <summary>
    /// Being protected, it lets only subclasses create instances.
    /// </summary>
    protected PreferenceType()
    {
    }
    #endregion
  }

  /// <summary>
  /// Holds a toggle preference identifier, set once by the constructor.
  /// </summary>
  public class ToggleType : PreferenceType
  {
    #region Properties

    public swUserPreferenceToggle_e Preference { get; private set; }

    #endregion

    #region Constructor

    public ToggleType(swUserPreferenceToggle_e preference)
    {
      Preference = preference;
    }

    #endregion
  }
  public class IntegerType : PreferenceType
  {
    #region Properties

    public swUserPreferenceIntegerValue_e Preference { get; private set; }

    #endregion

    #region Constructor

    public IntegerType(swUserPreferenceIntegerValue_e preference)
    {
      Preference = preference;
    }

    #endregion
  }
  public class DoubleType : PreferenceType
  {
    #region Properties

    public swUserPreferenceDoubleValue_e Preference { get; private set; }

    #endregion

    #region Constructor

    public DoubleType(swUserPreferenceDoubleValue_e preference)
    {
      Preference = preference;
    }

    #endregion
  }
  public class StringType : PreferenceType
  {
    #region Properties

    public swUserPreferenceStringValue_e Preference { get; private set; }

    #endregion

    #region Constructor

    public StringType(swUserPreferenceStringValue_e preference)
    {
      Preference = preference;
    }

    #endregion
  }
  public class StringListType : PreferenceType
  {
    #region Properties

    public swUserPreferenceStringListValue_e Preference { get; private set; }

    #endregion

    #region Constructor

    public StringListType(swUserPreferenceStringListValue_e preference)
    {
      Preference = preference;
    }

    #endregion
  }
  /// <summary>
  /// Holds a text-format preference identifier; like the other subclasses, it only stores the enum
  /// value it was given.
  /// </summary>
  public class TextFormatType : PreferenceType
  {
    #region Properties

    public swUserPreferenceTextFormat_e Preference { get; private set; }

    #endregion

    #region Constructor

    public TextFormatType(swUserPreferenceTextFormat_e preference)
    {
      Preference = preference;
    }

    #endregion
  }


}
