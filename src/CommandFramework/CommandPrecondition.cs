using System;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.sldworks;
using Melradex.Software.Shared.Tools.Localisation.Properties;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.CommandFramework
{
	/// <summary>
	/// Used to determine if a command is linked to a document in the command manager.
	/// </summary>
	internal class CommandBlockCondition : IDisposable
	{
		#region Fields
		private CommandManager _commandManager;
		/// <summary>
		/// Null means not computed yet. The value is cached until ClearCache, so it does not follow
		/// later document changes by itself.
		/// </summary>
		private bool? _isBlocked;
		#endregion

		#region Properties
		/// <summary>
		/// Indicates if the command is blocked or not
		/// </summary>
		public bool IsBlocked
		{
			get
			{
				if (_isBlocked == null)
				{
					_isBlocked = GetBlocking();
				}
				// After the null check above, the cast is safe.
				return (bool)_isBlocked;
			}
		}
		#endregion

		#region Constructors
		internal CommandBlockCondition(CommandManager commandManager)
		{
			_commandManager = commandManager;
			_isBlocked = null;
		}
		#endregion

		internal void ClearCache()
		{
			_isBlocked = null;
		}

		#region Methods
		internal bool GetBlocking()
		{
			// When no document is open, or the active document is not a ModelDoc2, the command
			// counts as not blocked.
			ModelDoc2 activeDocument = _commandManager.Addin.SolidWorks.ActiveDoc as ModelDoc2;

			if (activeDocument != null)
			{
				swBlockingStates_e blockState = (swBlockingStates_e)activeDocument.GetBlockingState();
				// Any state other than swNoBlock counts as blocked.
				return blockState == swBlockingStates_e.swNoBlock ? false : true;
			}
			else
			{
				return false;
			}
		}
		#endregion

		#region IDisposable implementation
		public void Dispose()
		{
			_commandManager = null;
		}
		#endregion
	}

	/// <summary>
	/// The abstract class of the predonditons check
	/// </summary>
    public abstract class CommandPrecondition : IDisposable
    {
        #region Fields
        protected CommandManager _commandManager;
        /// <summary>
        /// Null means not evaluated. Both IsComplied and Message fill it along with _message in one
        /// call.
        /// </summary>
        private bool? _isComplied;
        private string _message;
        #endregion

        #region Properties
        /// <summary>
        /// Indicates if the command precondition is completed.
        /// When a command precondition is complied false, the icon is disabled.
        /// </summary>
        public bool IsComplied
        {
            get
            {
                if (_isComplied == null)
                {
                    // The message is written together with the result, so Message stays in step
                    // with IsComplied until ClearCache.
                    _isComplied = IsConditionComplied(out _message);
                }
                return (bool)_isComplied;
            }
        }

        /// <summary>
        /// The messsage explaining the reason of noncompliance
        /// </summary>
        public string Message
        {
            get
            {
                // Reading Message first runs the check too, so its text matches the cached result.
                if (_isComplied == null)
                {
                    _isComplied = IsConditionComplied(out _message);
                }
                return _message;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The constructor of the command preconditions
        /// </summary>
        /// <param name="commandManager">The command manager associated to the command of the precondition </param>
        public CommandPrecondition(CommandManager commandManager)
        {
            _commandManager = commandManager;
            _isComplied = null;
            // The manager is stored before this object registers itself, so the manager holds a
            // reference to it from this point on.
            _message = "";

            // Add the precondition check to the command manager
            _commandManager.AddCommandPrecondition(this);
        }
        #endregion

		internal void ClearCache()
		{
			// Both fields are reset together, so the next read of either property runs the check
			// again.
			_message = "";
			_isComplied = null;
		}

		#region Methods
		/// <summary>
		/// Abstract method to be implemeted in the addin to test if the condition is true or false
		/// </summary>
		/// <param name="message">The message set when the precondition returns a false value</param>
		/// <returns>true if the condition is still complied, false otherwise</returns>
		protected abstract bool IsConditionComplied(out string message);
        #endregion

        #region IDisposable implementation
        public void Dispose()
        {
            // After Dispose, evaluating the condition dereferences null and throws.
            _commandManager = null;
        }
        #endregion
    }
}
