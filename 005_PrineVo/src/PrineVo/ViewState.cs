using System;
using System.Linq;

namespace PrineVo
{
    #region Public Enums and Constants

    /// <summary>
    /// Defines an acceptable view action.
    /// </summary>
    public enum ViewAction
    {
        /// <summary>
        /// No Action: view is uninitialized and ready for a command
        /// </summary>
        NA = 0,

        /// <summary>
        /// Loading a record into the view
        /// </summary>
        Load,

        /// <summary>
        /// Unloading a record from the view
        /// </summary>
        Unload,

        /// <summary>
        /// Saving a record to the database
        /// </summary>
        Save,

        /// <summary>
        /// Adding a record in the database
        /// </summary>
        Add,

        /// <summary>
        /// Deleting a record in the database
        /// </summary>
        Delete
    }

    #endregion Public Enums and Constants

    /// <summary>
    /// Encapsulates the controller transition state.
    /// </summary>
    /// <remarks>
    /// Records the controller's action state.
    /// </remarks>
    public class ViewState
    {
        #region Public Members

        /// <summary>
        /// Current view controller Action.
        /// </summary>
        public ViewAction Action = ViewAction.NA;

        #endregion Public Members
    } // End:ViewState
}
