using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Melradex.Software.Shared.Tools.Localisation.Properties;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.CommandFramework
{
    /// <summary>
    /// Precondition test when an active document
    /// </summary>
    public class ActiveDocumentPreCondition : CommandPrecondition
    {
        #region Constructors
        /// <summary>
        /// Constructor of the precondition
        /// </summary>
        /// <param name="commandManager">The command manager associated to the command of the precondition</param>
        public ActiveDocumentPreCondition(CommandManager commandManager) :
            base(commandManager)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Indicates if there is an active document
        /// </summary>
        /// <param name="message">The error message</param>
        /// <returns>True if the condition is complied, otherwise false</returns>
        protected override bool IsConditionComplied(out string message)
        {
            // The message stays empty whenever the condition is met.
            message = "";

            if (_commandManager.Addin.SolidWorks.ActiveDoc == null)
            {
                message = Resources.Message_300;
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion
    }

    /// <summary>
    /// Indicates if there is an active part
    /// </summary>
    public class ActivePartPreCondition : ActiveDocumentPreCondition
    {
        #region Constructors
        /// <summary>
        /// Constructor of the precondition
        /// </summary>
        /// <param name="commandManager">The command manager associated to the command of the precondition</param>
        public ActivePartPreCondition(CommandManager commandManager) :
            base(commandManager)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Indicates if there is an opened active part
        /// </summary>
        /// <param name="message">The error message</param>
        /// <returns>True if the condition is complied, otherwise false</returns>
        protected override bool IsConditionComplied(out string message)
        {
            message = "";

            // A missing document is rejected first, and the base class sets its message, so the
            // cast below never sees a null ActiveDoc.
            if (base.IsConditionComplied(out message))
            {
                ModelDoc2 model = _commandManager.Addin.SolidWorks.ActiveDoc as ModelDoc2;
                // If the active document is not a ModelDoc2, the as-cast gives null and this line
                // throws.
                if (model.GetType() != (int)swDocumentTypes_e.swDocPART)
                {
                    message = Resources.Message_301;
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }

    /// <summary>
    /// Indicates if there is an active assembly
    /// </summary>
    public class ActiveAssemblyPreCondition : ActiveDocumentPreCondition
    {
        #region Constructors
        /// <summary>
        /// Constructor of the precondition
        /// </summary>
        /// <param name="commandManager">The command manager associated to the command of the precondition</param>
        public ActiveAssemblyPreCondition(CommandManager commandManager) :
            base(commandManager)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Indicates if there is an opened active assembly
        /// </summary>
        /// <param name="message">The error message</param>
        /// <returns>True if the condition is complied, otherwise false</returns>
        protected override bool IsConditionComplied(out string message)
        {
            message = "";

            // This relies on the base check, so the model is not null here.
            if (base.IsConditionComplied(out message))
            {
                ModelDoc2 model = _commandManager.Addin.SolidWorks.ActiveDoc as ModelDoc2;
                if (model.GetType() != (int)swDocumentTypes_e.swDocASSEMBLY)
                {
                    message = Resources.Message_302;
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }

    /// <summary>
    /// Indicates if there is an active drawing
    /// </summary>
    public class ActiveDrawingPreCondition : ActiveDocumentPreCondition
    {
        #region Constructors
        /// <summary>
        /// Constructor of the precondition
        /// </summary>
        /// <param name="commandManager">The command manager associated to the command of the precondition</param>
        public ActiveDrawingPreCondition(CommandManager commandManager) :
            base(commandManager)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Indicates if there is an opened active drawing
        /// </summary>
        /// <param name="message">The error message</param>
        /// <returns>True if the condition is complied, otherwise false</returns>
        protected override bool IsConditionComplied(out string message)
        {
            message = "";

            // Drawings are accepted only when the document type is exactly swDocDRAWING.
            if (base.IsConditionComplied(out message))
            {
                ModelDoc2 model = _commandManager.Addin.SolidWorks.ActiveDoc as ModelDoc2;
                if (model.GetType() != (int)swDocumentTypes_e.swDocDRAWING)
                {
                    message = Resources.Message_303;
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }

    /// <summary>
    /// Indicates if there is an active part or an active assembly
    /// </summary>
    public class ActivePartOrAssemblyPreCondition : ActiveDocumentPreCondition
    {
        #region Constructors
        /// <summary>
        /// Constructor of the precondition
        /// </summary>
        /// <param name="commandManager">The command manager associated to the command of the precondition</param>
        public ActivePartOrAssemblyPreCondition(CommandManager commandManager) :
            base(commandManager)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Indicates if there is an opened active part or assembly
        /// </summary>
        /// <param name="message">The error message</param>
        /// <returns>True if the condition is complied, otherwise false</returns>
        protected override bool IsConditionComplied(out string message)
        {
            message = "";

            if (base.IsConditionComplied(out message))
            {
                ModelDoc2 model = _commandManager.Addin.SolidWorks.ActiveDoc as ModelDoc2;
                swDocumentTypes_e type = (swDocumentTypes_e)model.GetType();
                // Both parts and assemblies pass. Drawings and other types fail with one shared
                // message.
                if (type != swDocumentTypes_e.swDocPART && type != swDocumentTypes_e.swDocASSEMBLY)
                {
                    message = Resources.Message_304;
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }

    /// <summary>
    /// Indicates if there is an active part in edit mode
    /// </summary>
    public class EditPartPreCondition : ActiveDocumentPreCondition
    {
        #region Constructors
        /// <summary>
        /// Constructor of the precondition
        /// </summary>
        /// <param name="commandManager">The command manager associated to the command of the precondition</param>
        public EditPartPreCondition(CommandManager commandManager) :
            base(commandManager)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Indicates if there is an opened active part in edit mode
        /// </summary>
        /// <param name="message">The error message</param>
        /// <returns>True if the condition is complied, otherwise false</returns>
        protected override bool IsConditionComplied(out string message)
        {
            message = "";

            if (base.IsConditionComplied(out message))
            {
                ModelDoc2 model = _commandManager.Addin.SolidWorks.ActiveDoc as ModelDoc2;
                swDocumentTypes_e type = (swDocumentTypes_e)model.GetType();

                // Any type other than assembly or part falls through to the failure message after
                // the switch.
                switch (type)
                {
                    case swDocumentTypes_e.swDocASSEMBLY:

                        // Editing the assembly itself is refused. Only in-context editing of a
                        // component can pass.
                        if (model.IsEditingSelf())
                        {
                            message = Resources.Message_301;
                            return false;
                        }

                        // Test if the editing target is a part too!
                        AssemblyDoc assy = model as AssemblyDoc;
                        // A null edit target, or one that is not a ModelDoc, makes the next line
                        // throw.
                        ModelDoc editTarget = assy.GetEditTarget() as ModelDoc;
                        // The edit target must be a part. A sub-assembly being edited is refused.
                        if (editTarget.GetType() != (int)swDocumentTypes_e.swDocPART)
                        {
                            message = Resources.Message_301;
                            return false;
                        }

                        return true;
                    case swDocumentTypes_e.swDocPART:

                        // A part opened alone is always accepted.
                        return true;
                }
                message = Resources.Message_301;
                return false;
            }
            return false;
        }
        #endregion
    }

    /// <summary>
    /// Indicates if there is an active assembly in edit mode
    /// </summary>
    public class EditAssemblyPreCondition : ActiveDocumentPreCondition
    {
        #region Constructors
        /// <summary>
        /// Constructor of the precondition
        /// </summary>
        /// <param name="commandManager">The command manager associated to the command of the precondition</param>
        public EditAssemblyPreCondition(CommandManager commandManager) :
            base(commandManager)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Indicates if there is an opened active assembly in edit mode
        /// </summary>
        /// <param name="message">The error message</param>
        /// <returns>True if the condition is complied, otherwise false</returns>
        protected override bool IsConditionComplied(out string message)
        {
            message = "";

            if (base.IsConditionComplied(out message))
            {
                ModelDoc2 model = _commandManager.Addin.SolidWorks.ActiveDoc as ModelDoc2;
                swDocumentTypes_e type = (swDocumentTypes_e)model.GetType();
                // Parts and drawings are refused, with the assembly message.
                if (type != swDocumentTypes_e.swDocASSEMBLY)
                {
                    message = Resources.Message_302;
                    return false;
                }
                else
                {
                    // Test if the editing target is an assembly too!
                    AssemblyDoc assy = model as AssemblyDoc;
                    ModelDoc editTarget = assy.GetEditTarget() as ModelDoc;
                    // The edit target must itself be an assembly. Editing a part component in
                    // context fails here.
                    if (editTarget.GetType() != (int)swDocumentTypes_e.swDocASSEMBLY)
                    {
                        message = Resources.Message_302;
                        return false;
                    }

                    return true;
                }
            }
            return false;
        }
        #endregion

    }
}
