/*
 * Provides a base for SolidWorks add-ins, plus an attribute that holds the values written to the
 * registry when the add-in is registered. ConnectToSW stores the application object and cookie and
 * registers this object for callbacks. It then builds its parts in a fixed order: bitmaps, user
 * InitAddin, attributes, command manager, preconditions, user commands, a callback check, the user
 * interface and finally events. Any failure is reported and followed by DisconnectFromSW, which
 * releases the parts one by one and swallows each step's errors. The twenty numbered callback and
 * enable methods forward SolidWorks menu calls to CommandManager by command number.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO;

using SolidWorks.Interop.sldworks;
using Melradex.Software.Shared.Cad.Addin.SolidWorks.CommandFramework;
using Melradex.Software.Shared.Cad.Addin.SolidWorks.AttributeFramework;
using CommandManager = Melradex.Software.Shared.Cad.Addin.SolidWorks.CommandFramework.CommandManager;


namespace Melradex.Software.Shared.Cad.Addin.SolidWorks
{
  // Specifies that the class is a SolidWorks add-in package
  [AttributeUsage(AttributeTargets.Class)]
  public class AddinAttribute : System.Attribute
  {
    public AddinAttribute()
    {
    }

    /// <summary>
    /// Zero means the add-in is not tied to one SolidWorks version; any other value changes both
    /// the registry key path and the registered title.
    /// </summary>
    public int SolidWorksVersion = 0;
    public string SpecificSolidWorks
    {
      get
      {
        // With SolidWorksVersion = 7 this returns "SolidWorks 7", which RegisterForSolidWorks
        // inserts into the key path; with 0 the empty string makes registration use the
        // unversioned path.
        if (this.SolidWorksVersion != 0)
          return "SolidWorks " + this.SolidWorksVersion.ToString();
        else
          return "";
      }
    }
    /// <summary>
    /// Written by RegisterForSolidWorks as 0 or 1 into the default value of the per-user
    /// AddInsStartup key.
    /// </summary>
    public bool LoadAtStartup = false;
    /// <summary>
    /// Description goes only to the machine key; Title goes there through GetTitle and unchanged to
    /// the per-user key.
    /// </summary>
    public string Description = "";
    public string Title = "";

    /// <summary>
    /// Title "Tools" with SolidWorksVersion 7 gives "Tools 7"; with version 0 the title is returned
    /// as is.
    /// </summary>
    public string GetTitle()
    {
      if (this.SolidWorksVersion != 0)
        return this.Title + " " + this.SolidWorksVersion;
      else
        return this.Title;
    }
    }

  public abstract class SolidWorksAddin
    : ISolidWorksAddinDefault
  {
    #region ISolidWorksAddinDefault Code to be ignored

    /// <summary>
    /// Each callback passes its own fixed number to CommandManager.RunCommand, so callback N runs
    /// command N. They depend on CommandManager having been created in ConnectToSW, and their count
    /// limits how many commands CheckCallbacksMethods accepts.
    /// </summary>
    void ISolidWorksAddinDefault.CallbackCommand1()
    {
      CommandManager.RunCommand(1);
    }
    void ISolidWorksAddinDefault.CallbackCommand2()
    {
      CommandManager.RunCommand(2);
    }
    void ISolidWorksAddinDefault.CallbackCommand3()
    {
      CommandManager.RunCommand(3);
    }
    void ISolidWorksAddinDefault.CallbackCommand4()
    {
      CommandManager.RunCommand(4);
    }
    void ISolidWorksAddinDefault.CallbackCommand5()
    {
      CommandManager.RunCommand(5);
    }
    void ISolidWorksAddinDefault.CallbackCommand6()
    {
      CommandManager.RunCommand(6);
    }
    void ISolidWorksAddinDefault.CallbackCommand7()
    {
      CommandManager.RunCommand(7);
    }
    void ISolidWorksAddinDefault.CallbackCommand8()
    {
      CommandManager.RunCommand(8);
    }
    void ISolidWorksAddinDefault.CallbackCommand9()
    {
      CommandManager.RunCommand(9);
    }
    void ISolidWorksAddinDefault.CallbackCommand10()
    {
      CommandManager.RunCommand(10);
    }
    void ISolidWorksAddinDefault.CallbackCommand11()
    {
      CommandManager.RunCommand(11);
    }
    void ISolidWorksAddinDefault.CallbackCommand12()
    {
      CommandManager.RunCommand(12);
    }
    void ISolidWorksAddinDefault.CallbackCommand13()
    {
      CommandManager.RunCommand(13);
    }
    void ISolidWorksAddinDefault.CallbackCommand14()
    {
      CommandManager.RunCommand(14);
    }
    void ISolidWorksAddinDefault.CallbackCommand15()
    {
      CommandManager.RunCommand(15);
    }
    void ISolidWorksAddinDefault.CallbackCommand16()
    {
      CommandManager.RunCommand(16);
    }
    void ISolidWorksAddinDefault.CallbackCommand17()
    {
      CommandManager.RunCommand(17);
    }
    void ISolidWorksAddinDefault.CallbackCommand18()
    {
      CommandManager.RunCommand(18);
    }
    void ISolidWorksAddinDefault.CallbackCommand19()
    {
      CommandManager.RunCommand(19);
    }
    void ISolidWorksAddinDefault.CallbackCommand20()
    {
      CommandManager.RunCommand(20);
    }

    /// <summary>
    /// Each enabler returns CanCommandRun for its fixed command number, cast from EnableState to
    /// the int that the interface method returns.
    /// </summary>
    int ISolidWorksAddinDefault.EnableCommand1()
    {
      return (int)CommandManager.CanCommandRun(1);
    }
    int ISolidWorksAddinDefault.EnableCommand2()
    {
      return (int)CommandManager.CanCommandRun(2);
    }
    int ISolidWorksAddinDefault.EnableCommand3()
    {
      return (int)CommandManager.CanCommandRun(3);
    }
    int ISolidWorksAddinDefault.EnableCommand4()
    {
      return (int)CommandManager.CanCommandRun(4);
    }
    int ISolidWorksAddinDefault.EnableCommand5()
    {
      return (int)CommandManager.CanCommandRun(5);
    }
    int ISolidWorksAddinDefault.EnableCommand6()
    {
      return (int)CommandManager.CanCommandRun(6);
    }
    int ISolidWorksAddinDefault.EnableCommand7()
    {
      return (int)CommandManager.CanCommandRun(7);
    }
    int ISolidWorksAddinDefault.EnableCommand8()
    {
      return (int)CommandManager.CanCommandRun(8);
    }
    int ISolidWorksAddinDefault.EnableCommand9()
    {
      return (int)CommandManager.CanCommandRun(9);
    }
    int ISolidWorksAddinDefault.EnableCommand10()
    {
      return (int)CommandManager.CanCommandRun(10);
    }
    int ISolidWorksAddinDefault.EnableCommand11()
    {
      return (int)CommandManager.CanCommandRun(11);
    }
    int ISolidWorksAddinDefault.EnableCommand12()
    {
      return (int)CommandManager.CanCommandRun(12);
    }
    int ISolidWorksAddinDefault.EnableCommand13()
    {
      return (int)CommandManager.CanCommandRun(13);
    }
    int ISolidWorksAddinDefault.EnableCommand14()
    {
      return (int)CommandManager.CanCommandRun(14);
    }
    int ISolidWorksAddinDefault.EnableCommand15()
    {
      return (int)CommandManager.CanCommandRun(15);
    }
    int ISolidWorksAddinDefault.EnableCommand16()
    {
      return (int)CommandManager.CanCommandRun(16);
    }
    int ISolidWorksAddinDefault.EnableCommand17()
    {
      return (int)CommandManager.CanCommandRun(17);
    }
    int ISolidWorksAddinDefault.EnableCommand18()
    {
      return (int)CommandManager.CanCommandRun(18);
    }
    int ISolidWorksAddinDefault.EnableCommand19()
    {
      return (int)CommandManager.CanCommandRun(19);
    }
    int ISolidWorksAddinDefault.EnableCommand20()
    {
      return (int)CommandManager.CanCommandRun(20);
    }

    #endregion ISolidWorksAddinDefault

    /// <summary>
    /// Used as the caption of every message box shown by this class.
    /// </summary>
    public string ApplicationName
    {
      get;
      protected set;
    }

    /// <summary>
    /// Full path of the compiled help file, derived from the assembly location in the constructor
    /// and checked for existence by OpenOnlineHelp.
    /// </summary>
    public string HelpChmFileName
    {
      get;
      protected set;
    }
    /// <summary>
    /// Folder prefixed to a help topic that has no directory part of its own.
    /// </summary>
    public string HelpHtmlFolder
    {
      get;
      protected set;
    }
    /// <summary>
    /// Extension appended to a help topic that has none.
    /// </summary>
    public string HelpHtmlExtension
    {
      get;
      protected set;
    }
    /// <summary>
    /// Topic opened when OpenOnlineHelp gets a null or empty topic.
    /// </summary>
    public string HelpDefaultTopic
    {
      get;
      protected set;
    }

    /// <summary>
    /// Set from the object passed to ConnectToSW and released as a COM object in DisconnectFromSW.
    /// </summary>
    public SldWorks SolidWorks
    {
      get;
      private set;
    }
    /// <summary>
    /// Cookie received in ConnectToSW and handed back to SolidWorks with the callback registration.
    /// </summary>
    public int AddInCookie
    {
      get;
      private set;
    }
    /// <summary>
    /// Built from the revision string SolidWorks reports in ConnectToSW.
    /// </summary>
    public SolidWorksVersion SolidWorksVersion
    {
      get;
      private set;
    }
    /// <summary>
    /// Created as the last step of ConnectToSW and disposed first in DisconnectFromSW.
    /// </summary>
    EventManager _eventManager;

    /// <summary>
    /// Needs SolidWorks to be set. An IntPtr size above 4 bytes means a 64-bit process, so the
    /// 64-bit handle getter is used; otherwise the 32-bit getter is used.
    /// </summary>
    public IntPtr SolidWorksWindowHandle
    {
      get
      {
        Frame frame = (Frame)this.SolidWorks.Frame();
        IntPtr handle = System.IntPtr.Zero;

        if (System.IntPtr.Size > 4)
        {
          handle = (IntPtr)frame.GetHWndx64();
        }
        else
        {
          handle = (IntPtr)frame.GetHWnd();
        }

        return handle;
      }
    }



    /// <summary>
    /// Defaults to 1 and is passed to the CommandManager constructor. InitAddin runs before that
    /// constructor, so a subclass can change the value there.
    /// </summary>
    protected int UserInterfaceVersion
    {
      get;
      set;
    }
    public CommandManager CommandManager
    {
      get;
      private set;
    }


      /// <summary>
      /// Assigned only by subclasses; on disconnect it is disposed if it implements IDisposable,
      /// then cleared.
      /// </summary>
      public ILicenseFramework LicenseManager { get; protected set; }

    public BitmapManager BitmapManager
    {
      get;
      private set;
    }
    public AttributeManager AttributeManager { get; private set; }

    /// <summary>
    /// user callback function name base used. The number of the command is appended.
    /// we need to check if the methods have been actually declared in the class
    /// </summary>
    internal string CommandCallbackMethodName
    {
      get;
      private set;
    }
    /// <summary>
    /// user callback function name base used. The number of the command is appended.
    /// we need to check if the methods have been actually declared in the class
    /// </summary>
    internal string CommandEnableMethodName
    {
      get;
      private set;
    }


    /// <summary>
    /// Sets defaults and derives the help file path from the assembly location. For an assembly at
    /// X\bin\Tool.dll, myBinFolder is X\bin, myFolder is X and HelpChmFileName becomes
    /// X\Help\Tool.chm.
    /// </summary>
    public SolidWorksAddin()
    {
      this.ApplicationName = @"MELRADEX Addin";

      this.SolidWorks = null;
      this.AddInCookie = 0;
      this.SolidWorksVersion = null;
      this._eventManager = null;
      this.AttributeManager = null;
      this.BitmapManager = null;
      this.CommandManager = null;
      LicenseManager = null;
      this.UserInterfaceVersion = 1; // default value
      this.CommandCallbackMethodName = "CallbackCommand";
      this.CommandEnableMethodName = "EnableCommand";

      // programmatically determine the Html folders as they possibly don't exist
      Assembly me = this.GetType().Assembly;
      string myBinFolder = Path.GetDirectoryName(me.Location);
      string myFileName = Path.GetFileName(me.Location);
      string myFolder = Path.GetDirectoryName(myBinFolder);

      // A bin folder at a drive root has no parent, so an error is shown and the help folder is
      // placed under the bin folder itself.
      if (string.IsNullOrEmpty(myFolder))
      {
        ErrorMessageBox(string.Format("Can not obtain installation folder of {0}", me.Location));
        myFolder = myBinFolder;
      }

      string helpFolder = Path.Combine(myFolder, "Help");
      this.HelpChmFileName = Path.Combine(helpFolder, Path.ChangeExtension(myFileName, "chm"));
      this.HelpHtmlFolder = "HtmlFiles";
      this.HelpHtmlExtension = "htm";
      this.HelpDefaultTopic = "index";
    }

    /// <summary>
    /// Runs in ConnectToSW after BitmapManager exists but before AttributeManager and
    /// CommandManager are created.
    /// </summary>
    protected abstract void InitAddin();
    /// <summary>
    /// Runs near the end of DisconnectFromSW, after the managers are released, so it cannot use
    /// them; its exceptions are swallowed.
    /// </summary>
    protected abstract void ExitAddin();

    /// <summary>
    /// Called after the standard preconditions are registered; the number of commands it defines
    /// must pass CheckCallbacksMethods.
    /// </summary>
    protected abstract void CreateCommands(CommandManager commandManager);
    /// <summary>
    /// Called after the callback check and before CreateUserInterface builds what is defined here.
    /// </summary>
    protected abstract void DefineUserInterface(CommandFramework.UserInterfaceManager userInterfaceManager);

    /// <summary>
    /// An empty topic makes the other overload fall back to HelpDefaultTopic.
    /// </summary>
    public void OpenOnlineHelp()
    {
      this.OpenOnlineHelp("");
    }
    /// <summary>
    /// Topic "setup" becomes "setup.htm" and then "HtmlFiles\setup.htm"; a topic that already has a
    /// directory or an extension keeps it. Every error, including a missing help file, is shown
    /// through ReportException and not passed to the caller.
    /// </summary>
    public void OpenOnlineHelp(string topic)
    {
      try
      {
        if (!System.IO.File.Exists(this.HelpChmFileName))
        {
          throw new System.ApplicationException(String.Format("Can not find help file {0}.", this.HelpChmFileName));
        }

        System.String htmFileName = "";

        if (String.IsNullOrEmpty(topic))
          htmFileName = this.HelpDefaultTopic;
        else
          htmFileName = topic;

        if (!System.IO.Path.HasExtension(htmFileName))
          htmFileName = htmFileName + "." + this.HelpHtmlExtension;

        if (String.IsNullOrEmpty(System.IO.Path.GetDirectoryName(htmFileName)) && !String.IsNullOrEmpty(this.HelpHtmlFolder))
          htmFileName = System.IO.Path.Combine(this.HelpHtmlFolder, htmFileName);

        // A new, never shown Form is passed to ShowHelp as the parent control it requires.
        Form parent = new Form();
        System.Windows.Forms.Help.ShowHelp(parent, this.HelpChmFileName, HelpNavigator.Topic, htmFileName);
      }
      catch (System.Exception e)
      {
        this.ReportException(e);
      }
    }

    /// <summary>
    /// The three message box helpers differ only in icon, and all show only an OK button.
    /// </summary>
    public void ErrorMessageBox(string message)
    {
      MessageBox.Show(message, this.ApplicationName, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
    }

    public void WarningMessageBox(string message)
    {
      MessageBox.Show(message, this.ApplicationName, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
    }

    public void InfoMessageBox(string message)
    {
      MessageBox.Show(message, this.ApplicationName, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
    }

    /// <summary>
    /// For an ApplicationException with an inner exception, both messages are shown on separate
    /// lines; for any other exception, only its own message is shown.
    /// </summary>
    public void ReportException(Exception e)
    {
      if (e is ApplicationException)
      {
        // raised error messages have inner exceptions with the actual cause.
        if (e.InnerException != null)
        {
          ErrorMessageBox(e.Message + Environment.NewLine + e.InnerException.Message);
        }
        else
        {
          ErrorMessageBox(e.Message);
        }
      }
      else
      {
        ErrorMessageBox(e.Message);
      }
    }

    /// <summary>
    /// Checks that the default interface declares callback and enable methods numbered for the
    /// highest command. With 5 commands it looks for CallbackCommand5 and EnableCommand5. A count
    /// of 0 or 1 reaches the else branch and throws "No command created".
    /// </summary>
    private void CheckCallbacksMethods()
    {
      int numberOfCommands = this.CommandManager.CountCommandDefinitions;

      if (numberOfCommands > 1)
      {
        string commandCallbackMethodName = this.CommandCallbackMethodName + numberOfCommands.ToString();
        string commandEnableMethodName = this.CommandEnableMethodName + numberOfCommands.ToString();

        bool hasCallback = false;
        bool hasEnabler = false;

        Type interfaceType = typeof(ISolidWorksAddinDefault);
        MethodInfo[] methodInfos = interfaceType.GetMethods();

        foreach (MethodInfo methodInfo in methodInfos)
        {
          // Once a flag turns true it is no longer reassigned, so later methods with other names
          // cannot reset it.
          if (!hasCallback)
          {
            hasCallback = methodInfo.Name == commandCallbackMethodName;
          }

          if (!hasEnabler)
          {
            hasEnabler = methodInfo.Name == commandEnableMethodName;
          }
        }

        if (!hasCallback)
        {
          throw new System.ApplicationException(@"Not enough command callback methods declared.");
        }

        if (!hasEnabler)
        {
          throw new System.ApplicationException(@"Not enough command enable methods declared.");
        }
      }
      else
      {
        throw new System.ApplicationException("No command created");
      }
    }

    /// <summary>
    /// function called from callbacks
    /// </summary>
    protected void CallbackCommand(int commandNumber)
    {
      this.CommandManager.RunCommand(commandNumber);
    }
    /// <summary>
    /// Unlike the interface enablers, this returns the EnableState without casting it to int.
    /// </summary>
    protected EnableState EnableCommand(int commandNumber)
    {
      return this.CommandManager.CanCommandRun(commandNumber);
    }

    /// <summary>
    /// Callback info is registered before the try block, so it happens even if the setup that
    /// follows fails.
    /// </summary>
    public bool ConnectToSW(object ThisSW, int cookie)
    {
      this.SolidWorks = (SldWorks)ThisSW;
      this.AddInCookie = cookie;

      //Setup callbacks
      this.SolidWorks.SetAddinCallbackInfo(0, this, this.AddInCookie);

      // If any step throws, the error is shown and DisconnectFromSW releases whatever was built;
      // it skips null managers. The method then returns false.
      try
      {
        this.SolidWorksVersion = new SolidWorksVersion(this.SolidWorks.RevisionNumber());


        // create the dependencies
        this.BitmapManager = new BitmapManager(this.GetType().Assembly);

        // call user code
        this.InitAddin();


        // Created after InitAddin, so user initialization cannot use it yet.
        this.AttributeManager = new AttributeManager(this);
        this.CreateAttributeDefinitions(this.AttributeManager);

        // create the user interface
        this.CommandManager = new CommandManager(this, UserInterfaceVersion);

        // create the preconditions
        this.CreateCommandPreconditions(this.CommandManager);

        // crate the commands according to the user code
        this.CreateCommands(this.CommandManager);


        // Runs after CreateCommands so the count includes every definition, and before any user
        // interface is created.
        this.CheckCallbacksMethods(); // raises an exception in case of error

        this.DefineUserInterface(this.CommandManager.UserInterfaceManager);

        // Builds the menus and toolbars that DefineUserInterface described.
        this.CommandManager.UserInterfaceManager.CreateUserInterface();


        // Events are wired only after every earlier step has succeeded.
        this._eventManager = new EventManager(this);
      }
      catch (System.Exception e)
      {
        ReportException(e);
        this.DisconnectFromSW();
        return false;
      }

      return true;
    }

    /// <summary>
    /// Each manager is released inside its own try block, so one failure does not stop the rest.
    /// Released references are set to null, and the method returns true whatever happens.
    /// </summary>
    public bool DisconnectFromSW()
    {
      try
      {
        // dispose of the EventManager explicitly
        // if it is being held by a Timer Delegate,
        // the garbage collector might not release it
        if (this._eventManager != null)
        {
          try
          {
            _eventManager.Dispose();
            _eventManager = null;

          }
          catch (Exception)
          {
          }
        }


        if (this.CommandManager != null)
        {
          try
          {
            // Terminate is called before the other managers are disposed, so commands are torn
            // down while their bitmaps and attributes still exist.
            this.CommandManager.Terminate();
            this.CommandManager = null;
          }
          catch (Exception)
          {
          }
        }

        // release the license framework memory
        if (this.LicenseManager != null)
        {
          try
          {
            IDisposable disposable = this.LicenseManager as IDisposable;
            if (disposable != null)
            {
              disposable.Dispose();
            }

            this.LicenseManager = null;
          }
          catch (Exception)
          {
          }
        }


        if (AttributeManager != null)
        {
          try
          {
            AttributeManager.Dispose();
            AttributeManager = null;
          }
          catch (Exception)
          {

          }
        }


        if (this.BitmapManager != null)
        {
          try
          {
            this.BitmapManager.Dispose();
            this.BitmapManager = null;
          }
          catch (Exception)
          {
          }
        }

        try
        {
          this.ExitAddin();
        }
        catch (Exception)
        {
        }

        // Releases the runtime wrapper of the SolidWorks object only when it really is a COM
        // object.
        if (System.Runtime.InteropServices.Marshal.IsComObject(this.SolidWorks)) System.Runtime.InteropServices.Marshal.ReleaseComObject(this.SolidWorks);
      }
      catch (System.Exception e)
      {
        // Errors not caught by the inner handlers are only traced, never shown.
        Trace.TraceError(e.Message);
      }

      return true;
    }

    /// <summary>
    /// Default defines no attributes; it runs right after AttributeManager is created.
    /// </summary>
    protected virtual void CreateAttributeDefinitions(AttributeManager attributeManager)
    {
    }



    /// <summary>
    /// Each standard precondition is built with the command manager and not kept here. An override
    /// that does not call this base method leaves out these seven preconditions.
    /// </summary>
    protected virtual void CreateCommandPreconditions(CommandManager commandManager)
    {
      new ActiveDocumentPreCondition(commandManager);
      new ActivePartPreCondition(commandManager);
      new ActiveAssemblyPreCondition(commandManager);
      new ActiveDrawingPreCondition(commandManager);
      new ActivePartOrAssemblyPreCondition(commandManager);
      new EditPartPreCondition(commandManager);
      new EditAssemblyPreCondition(commandManager);
    }



    /// <summary>
    /// Uses the first AddinAttribute declared directly on the type and throws if there is none. The
    /// GUID is expected without braces because the braces are added here. A GUID "abc" with version
    /// 7 gives SOFTWARE\SolidWorks\SolidWorks 7\AddIns\{abc} under the local machine hive.
    /// </summary>
    public static void RegisterForSolidWorks(Type typeAddIn, string guidAddIn)
    {
      AddinAttribute addInType = null;

      // Get custom attributes for the Add-In

      object[] customAttributes;
      customAttributes = typeAddIn.GetCustomAttributes(false);

      foreach (System.Attribute attribute in customAttributes)
      {
        if (attribute is AddinAttribute)
        {
          addInType = attribute as AddinAttribute;
          break;
        }
      }

      if (addInType == null)
      {
        throw new System.Exception(@"No AddIn attribute defined");
      }

      RegistryKey rkMachine = Registry.LocalMachine;
      RegistryKey rkUser = Registry.CurrentUser;

      string keyname = @"SOFTWARE\SolidWorks\AddIns\{" + guidAddIn + "}";

      if (!String.IsNullOrEmpty(addInType.SpecificSolidWorks))
      {
        keyname = @"SOFTWARE\SolidWorks\" + addInType.SpecificSolidWorks + @"\AddIns\{" + guidAddIn + "}";
      }


      RegistryKey rk = rkMachine.CreateSubKey(keyname);

      // The machine key's default value is set to 0, while Description and the versioned title are
      // stored as named values.
      rk.SetValue(null, 0);

      rk.SetValue("Description", addInType.Description);
      rk.SetValue("Title", addInType.GetTitle());
      rk.Close();


      keyname = @"Software\SolidWorks\AddInsStartup\{" + guidAddIn + "}";

      // The per-user startup key is always unversioned; its default value is 1 when LoadAtStartup
      // is true and 0 when it is false.
      rk = rkUser.CreateSubKey(keyname);
      rk.SetValue(null, Convert.ToInt32(addInType.LoadAtStartup));
      rk.SetValue("Title", addInType.Title);
      rk.Close();
    }

    /// <summary>
    /// Finds the attribute the same way as registration, and throws before any deletion if it is
    /// missing, because that lookup is outside the try block.
    /// </summary>
    public static void UnregisterForSolidWorks(Type typeAddIn, string guidAddIn)
    {
      AddinAttribute addInType = null;

      object[] customAttributes;
      customAttributes = typeAddIn.GetCustomAttributes(false);

      foreach (System.Attribute attribute in customAttributes)
      {
        if (attribute is AddinAttribute)
        {
          addInType = attribute as AddinAttribute;
          break;
        }
      }

      if (addInType == null)
      {
        throw new System.Exception(@"No AddIn attribute defined");
      }


      RegistryKey rkMachine = Registry.LocalMachine;
      RegistryKey rkUser = Registry.CurrentUser;


      // Keys that were never created are skipped and other removal errors are swallowed, so
      // unregistering twice is harmless.
      try
      {
        // The key name must be built from the same attribute values as at registration, or the key
        // written then is not the one deleted.
        string keyname = @"SOFTWARE\SolidWorks\AddIns\{" + guidAddIn + "}";

        if (!String.IsNullOrEmpty(addInType.SpecificSolidWorks))
        {
          keyname = @"SOFTWARE\SolidWorks\" + addInType.SpecificSolidWorks + @"\AddIns\{" + guidAddIn + "}";
        }

        rkMachine.DeleteSubKey(keyname, false);


        keyname = @"Software\SolidWorks\AddInsStartup\{" + guidAddIn + "}";
        rkUser.DeleteSubKey(keyname, false);
      }
      catch (System.Exception)
      {
      }
    }




  }
}
