/*
 * Describes one add-in command: its display, help and bitmap text, its visibility and toggle
 * state, and the flags that CommandManager.CanRun and Run check; subclasses build the running
 * Command in CreateCommand.
 */
using SolidWorks.Interop.sldworks;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.CommandFramework
{
  public abstract class CommandDefinition : System.IDisposable
  {
    #region Abstract methods
    public abstract Command CreateCommand(CommandManager manager);
    #endregion

    #region Properties

    internal int Id { get; private set; }
    
    public string Name { get; private set; }
    public string DisplayName { get; protected set; }
    public string MenuName
    {
      // Used as the menu label, e.g. a DisplayName of "Export" gives "Export...".
      get { return DisplayName + "..."; }
    }

    public string Description { get; protected set; }
    public string ShortDescription { get; protected set; }
    public string UndoName { get; protected set; }

    public string HelpKey { get; protected set; }
    public string SmallBitmapResource { get; protected set; }
    public string LargeBitmapResource { get; protected set; }

    public bool IsVisible { get; protected set; }
    public bool IsStateOn { get; protected set; }

    public bool IsModifying { get; protected set; }
    public CommandPrecondition Precondition { get; protected set; }
    public BlockingMode Blocking { get; protected set; }

    public bool IsLicenseProtected { get; protected set; }

    #endregion

    #region Constructor

    /// <summary>
    /// Every text property starts as the name; registration comes last, throws on a duplicate, and
    /// returns the 1-based Id, so subclasses set their properties after base.
    /// </summary>
    public CommandDefinition(string name, CommandManager manager)
    {
      Name = name;

      DisplayName = name;
      Description = name;
      ShortDescription = name;
      UndoName = name;

      HelpKey = name;
      SmallBitmapResource = "";
      LargeBitmapResource = "";

      IsVisible = true;
      IsStateOn = false;

      IsModifying = true;
      Precondition = null;
      Blocking = BlockingMode.ModifyBlock;     

      IsLicenseProtected = true;

      Id = manager.Add(this);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Last gate in CommandManager.CanRun and Run; overrides return false with a message, which Run
    /// shows.
    /// </summary>
    public virtual bool CanRun(SolidWorksAddin addin, out string errorMessage)
    {
      errorMessage = "";
      return true;
    }

    #endregion

    #region IDisposable Members

    public virtual void Dispose()
    {
      // Only drops the reference; preconditions added to the manager are disposed by its
      // Terminate.
      Precondition = null;
    }

    #endregion
  }

  public sealed class SeparatorCommandDefinition : CommandDefinition
  {
    internal SeparatorCommandDefinition(CommandManager manager) : base("Separator", manager)
    {
      // A separator is only a divider, so Run never refuses it for lack of a license.
      IsLicenseProtected = false;
    }
    public override Command CreateCommand(CommandManager manager)
    {
      return new SeparatorCommand(manager, this);
    }
  }
}
