/*
 * Owns the add-in's command definitions and running commands and decides whether each definition
 * may appear and run. Callbacks arrive by numeric id: CanCommandRun and RunCommand resolve the id
 * to a definition and go through CanRun or Run, which test blocking, precondition and the
 * definition's own check, with Run also testing the license first. A running command reports
 * CommandBeginRunning, CommandBeginExecuting and CommandEndRunning, which set and reset the
 * blocking state of its active document, one command per document. Cached block and precondition
 * results are dropped on each idle and command-close event, and Terminate unsubscribes and
 * disposes everything.
 */
using System;
using System.Collections.Generic;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.CommandFramework
{
  public class CommandManager
  {
    #region Properties

    public SolidWorksAddin Addin { get; private set; }

    public int CountCommandDefinitions
    {
      get { return _commandDefinitions.Count; }
    }

    public UserInterfaceManager UserInterfaceManager { get; private set; }

    #endregion

    #region Members

    private List<CommandDefinition> _commandDefinitions;
    private CommandBlockCondition _commandBlockCondition;
    private List<CommandPrecondition> _commandPreconditions;
    /// <summary>
    /// Maps each blocked document to the one command that blocked it; only that command may reset
    /// it.
    /// </summary>
    private Dictionary<ModelDoc2, Command> _currentDocumentBlockings;
    /// <summary>
    /// Commands created by Run and not yet ended; the Begin callbacks dispose any command missing
    /// from this list.
    /// </summary>
    private List<Command> _runningCommands;
    #endregion

    #region Constructor

    internal CommandManager(SolidWorksAddin addin, int userInterfaceVersion)
    {
      Addin = addin;

      _commandDefinitions = new List<CommandDefinition>();
      // Created first on an empty list, the separator always gets id 1; it registers itself
      // through the CommandDefinition constructor.
      new SeparatorCommandDefinition(this);

      _commandBlockCondition = new CommandBlockCondition(this);
      _commandPreconditions = new List<CommandPrecondition>();
      _currentDocumentBlockings = new Dictionary<ModelDoc2, Command>();
      _runningCommands = new List<Command>();

      UserInterfaceManager = new UserInterfaceManager(this, userInterfaceVersion);

      // Suscribe to events
      SolidWorksEvents.OnIdleNotifyEventHandler += new SolidWorksEvents.OnIdleNotify(OnIdleNotifyEventHandler);
      SolidWorksEvents.CommandCloseNotifyEventHandler += new SolidWorksEvents.CommandCloseNotify(CommandCloseNotifyEventHandler);
    }

    #endregion

    #region Methods

    public void Terminate()
    {
      // Unsuscribe to events
      SolidWorksEvents.OnIdleNotifyEventHandler -= new SolidWorksEvents.OnIdleNotify(OnIdleNotifyEventHandler);
      // Removing with new delegate instances works because delegates compare equal by target and
      // method.
      SolidWorksEvents.CommandCloseNotifyEventHandler -= new SolidWorksEvents.CommandCloseNotify(CommandCloseNotifyEventHandler);

      // Dispose all running command running command may reference CommandDefintion,
      // so we must dispose them
      if (_runningCommands.Count > 0)
      {
        // Iterating a copy keeps the loop valid if disposing a command removes it from
        // _runningCommands, as CommandEndRunning does.
        Command[] commands = new Command[_runningCommands.Count];
        _runningCommands.CopyTo(commands,0);

        foreach (Command runningCommand in commands)
        {
          runningCommand.Dispose();
        }
      }
      _runningCommands.Clear();

      // Only forgets which command blocked which document; ResetBlockingState is not called here.
      ClearCommandBlocking();
      
      UserInterfaceManager.Dispose();
      UserInterfaceManager = null;

      // Definitions are disposed only after the running commands and the UI manager are gone.
      foreach (CommandDefinition commandDefinition in _commandDefinitions)
      {
        commandDefinition.Dispose();
      }
      _commandDefinitions.Clear();

      foreach (CommandPrecondition precondition in _commandPreconditions)
      {
        precondition.Dispose();
      }
      _commandPreconditions.Clear();

      _commandBlockCondition.Dispose();
      _commandBlockCondition = null;
    }
    /// <summary>
    /// Returns the new count, which is the definition's 1-based index; FindCommandDefinition(int)
    /// maps it back with id - 1. The duplicate test passes the definition's Name to
    /// FindCommandDefinition(string), which compares it with each definition's type name.
    /// </summary>
    internal int Add(CommandDefinition commandDefinition)
    {
      if (FindCommandDefinition(commandDefinition.Name) != null)
          throw new ApplicationException(string.Format("A command with the name '{0}' already added", commandDefinition.Name));

      _commandDefinitions.Add(commandDefinition);

      return _commandDefinitions.Count;
    }
    /// <summary>
    /// Compares the short type name, without namespace, and returns the first match or null.
    /// </summary>
    public CommandDefinition FindCommandDefinition(string className)
    {
      foreach (CommandDefinition commandDefinition in _commandDefinitions)
      {
        if (commandDefinition.GetType().Name == className)
          return commandDefinition;
      }

      return null;
    }
    public CommandDefinition FindCommandDefinition(Type type)
    {
      foreach (CommandDefinition commandDefinition in _commandDefinitions)
      {
        if (commandDefinition.GetType() == type)
          return commandDefinition;
      }

      return null;
    }
    /// <summary>
    /// Ids outside 1..Count, including 0 and negatives, give null; e.g. id 3 returns
    /// _commandDefinitions[2].
    /// </summary>
    private CommandDefinition FindCommandDefinition(int id)
    {
      if (id > 0 && id <= _commandDefinitions.Count)
        return _commandDefinitions[id - 1];

      return null;
    }
    /// <summary>
    /// Appends the id to the add-in's prefix, e.g. the prefix plus "3" for id 3, giving each
    /// definition its own callback name.
    /// </summary>
    internal string CallbackMethodName(CommandDefinition commandDefinition)
    {
      return Addin.CommandCallbackMethodName + commandDefinition.Id;
    }
    /// <summary>
    /// Same scheme as CallbackMethodName, with the add-in's enable prefix.
    /// </summary>
    internal string EnableMethodName(CommandDefinition commandDefinition)
    {
      return Addin.CommandEnableMethodName + commandDefinition.Id;
    }

    /// <summary>
    /// Makes the block condition and every precondition recompute on their next query.
    /// </summary>
    private void ClearCachedConditions()
    {
      _commandBlockCondition.ClearCache();

      foreach (CommandPrecondition precondition in _commandPreconditions)
      {
        precondition.ClearCache();
      }
    }
    #endregion

    #region Event handler

    private void OnIdleNotifyEventHandler()
    {
      ClearCachedConditions();
    }
    private void CommandCloseNotifyEventHandler(swCommand_e command, swCommand_e reason)
    {
      ClearCachedConditions();
    }

    #endregion

    #region Command preconditions
    /// <summary>
    /// At most one precondition per concrete type; a second of the same type throws. Added
    /// preconditions are disposed in Terminate.
    /// </summary>
    public void AddCommandPrecondition(CommandPrecondition precondition)
    {
      if (FindCommandPrecondition(precondition.GetType()) != null)
        throw new ApplicationException("Command precondition already added");

      _commandPreconditions.Add(precondition);
    }
    public CommandPrecondition FindCommandPrecondition(Type type)
    {
      foreach (CommandPrecondition precondition in _commandPreconditions)
      {
        if (precondition.GetType() == type)
          return precondition;
      }

      return null;
    }


    #endregion

    /// <summary>
    /// Maps BlockingMode onto the SolidWorks blocking states and applies it to the command's active
    /// document. NoBlock or no active document is skipped silently; an already blocked document
    /// throws, which CommandBeginRunning reports.
    /// </summary>
    private void SetCommandBlocking(Command command)
    {
      if (command.Definition.Blocking == BlockingMode.NoBlock)
        return;

      ModelDoc2 doc = command.RunningContext.ActiveDocument;
      if (doc == null)
        return;

      if (_currentDocumentBlockings.ContainsKey(doc))
        throw new ApplicationException("Document already blocked");

      swBlockingStates_e blockingState = swBlockingStates_e.swNoBlock;
      switch (command.Definition.Blocking)
      {
        case BlockingMode.PartialModifyBlock:
          blockingState = swBlockingStates_e.swPartialModifyBlock;
          break;
        case BlockingMode.ModifyBlock:
          blockingState = swBlockingStates_e.swModifyBlock;
          break;
        case BlockingMode.FullBlock:
          blockingState = swBlockingStates_e.swFullBlock;
          break;
        default:
          throw new ApplicationException("Unknown blocking mode");
      }
      doc.SetBlockingState((int)blockingState);

      _currentDocumentBlockings.Add(doc, command);
    }
    /// <summary>
    /// Resets only if the stored blocker is this command; a document with no entry is ignored, a
    /// different blocker throws.
    /// </summary>
    private void ResetCommandBlocking(Command command)
    {
      if (command.Definition.Blocking == BlockingMode.NoBlock)
        return;

      ModelDoc2 doc = command.RunningContext.ActiveDocument;
      if (doc == null)
        return;

      Command blockingCommand = null;
      if (_currentDocumentBlockings.TryGetValue(doc, out blockingCommand))
      {
        if (command == blockingCommand)
        {
          doc.ResetBlockingState();
          _currentDocumentBlockings.Remove(doc);
        }
        else
          throw new ApplicationException("Not the blocking command");
      }
    }
    private void ClearCommandBlocking()
    {
      _currentDocumentBlockings.Clear();
    }

    /// <summary>
    /// Hidden definitions return Hidden; otherwise a modifying command is disabled while the block
    /// condition holds, then the precondition and the definition's own CanRun are tried in turn.
    /// IsStateOn selects the Selected variant of Enabled or Disabled. Null input or any exception
    /// gives Disabled. No license check happens here.
    /// </summary>
    public EnableState CanRun(CommandDefinition commandDefinition)
    {
          if (commandDefinition != null)
          {
              try
              {
                  if (commandDefinition.IsVisible)
                  {
                      string errorMessage = "";

                      bool canRun = true;

                      if (commandDefinition.IsModifying)
                      {
                          canRun = !_commandBlockCondition.IsBlocked;
                      }

                      if (canRun && commandDefinition.Precondition != null)
                      {
                          canRun = commandDefinition.Precondition.IsComplied;
                      }

                      if (canRun)
                      {
                          canRun = commandDefinition.CanRun(Addin, out errorMessage);
                      }

                      if (canRun)
                      {
                          return (commandDefinition.IsStateOn)
                                  ? EnableState.SelecedEnabled
                                  : EnableState.Enabled;
                      }
                      else
                      {
                          return (commandDefinition.IsStateOn)
                                  ? EnableState.SelectedDisabled
                                  : EnableState.Disabled;
                      }
                  }
                  else
                      return EnableState.Hidden;
              }
              catch (Exception) { }
          }

      return EnableState.Disabled;
    }
    /// <summary>
    /// Tests license, blocking, precondition and the definition's CanRun in that order, shows the
    /// first failure message and returns. The command joins _runningCommands before Run so its
    /// Begin callbacks find it; on any exception it is reported and the created command disposed.
    /// </summary>
    public void Run(CommandDefinition commandDefinition)
    {
      if (commandDefinition != null)
      {
        Command command = null;
        try
        {
          string errorMessage = "";

          bool canRun = true;

          // Check license
          if (Addin.LicenseManager != null)
          {
            try
            {
              // A refused grant arrives as InvalidOperationException; its message, or a default
              // when empty, becomes the error.
              Addin.LicenseManager.GrantLicense(commandDefinition);
            }
            catch (InvalidOperationException e)
            {
              canRun = false;

              if (string.IsNullOrEmpty(e.Message))
                errorMessage = "No License available";
              else
                errorMessage = e.Message;
            }
          }
          else
          {
            // Without a license manager only definitions that are not license-protected, such as
            // the separator, may run.
            if (commandDefinition.IsLicenseProtected)
            {
              canRun = false;
              errorMessage = "No License available";
            }
          }
          
          if (canRun && commandDefinition.IsModifying)
          {
            if (_commandBlockCondition.IsBlocked)
            {
              canRun = false;
              errorMessage = "Command blocked";
            }
          }

          if (canRun && commandDefinition.Precondition != null)
          {
            if (!commandDefinition.Precondition.IsComplied)
            {
              canRun = false;
              errorMessage = commandDefinition.Precondition.Message;
            }
          }

          if (canRun)
          {
            // Overwrites errorMessage, so the definition's own message is the one shown.
            canRun = commandDefinition.CanRun(Addin, out errorMessage);
          }

          if (!canRun)
          {
            Addin.ErrorMessageBox(errorMessage);
            return;
          }

          // Create and run command
          command = commandDefinition.CreateCommand(this);

          _runningCommands.Add(command);

          command.Run();
        }
        catch (Exception e)
        {
          Addin.ReportException(e);
          if (command != null)
            command.Dispose();
        }
      }
    }
    /// <summary>
    /// Blocks the active document as the command starts running; a command not in the list is
    /// disposed instead.
    /// </summary>
    internal void CommandBeginRunning(Command command)
    {
      try
      {
        if (!_runningCommands.Contains(command))
        {
          Addin.ErrorMessageBox("Not running command will start");
          command.Dispose();
          return;
        }

        SetCommandBlocking(command);
      }
      catch (Exception e)
      {
        Addin.ReportException(e);
      }
    }
    /// <summary>
    /// Lifts the block when the command starts executing, so the block covers only the span between
    /// running and executing.
    /// </summary>
    internal void CommandBeginExecuting(Command command)
    {
      try
      {
        if (!_runningCommands.Contains(command))
        {
          Addin.ErrorMessageBox("Not running command will execute");
          command.Dispose();
          return;
        }

        ResetCommandBlocking(command);
      }
      catch (Exception e)
      {
        Addin.ReportException(e);
      }
    }
    /// <summary>
    /// Resets blocking only for a registered command, then removes it; removing an unknown command
    /// does nothing.
    /// </summary>
    internal void CommandEndRunning(Command command)
    {
      try
      {
        if (_runningCommands.Contains(command))
          ResetCommandBlocking(command);

        _runningCommands.Remove(command);
      }
      catch (Exception e)
      {
        Addin.ReportException(e);
      }
    }
    internal void RunCommand(int id)
    {
      try
      {
        CommandDefinition commandDefinition = FindCommandDefinition(id);
        if (commandDefinition != null)
        {
          Run(commandDefinition);
        }
      }
      catch (Exception e)
      {
        Addin.ReportException(e);
      }
    }
    /// <summary>
    /// Unknown ids and exceptions give Hidden, while CanRun itself falls back to Disabled.
    /// </summary>
    internal EnableState CanCommandRun(int id)
    {
      try
      {
        CommandDefinition commandDefinition = FindCommandDefinition(id);
        if (commandDefinition != null)
        {
          return CanRun(commandDefinition);
        }
      }
      catch (Exception) { }

      return EnableState.Hidden;
    }
  }
}
