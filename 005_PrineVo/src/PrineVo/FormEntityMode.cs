namespace PrineVo
{
    /// <summary>
    /// Values 0 to 2 are modes the user enters, 3 and 4 are save transitions, and 5 and 6 are steps
    /// that are not user actions.
    /// </summary>
    public enum FormEntityMode                
    {
		/// <summary>
		/// New mode:
		/// + UserView - fill DrTable &amp; RowChanged
		/// + UserEdit - fill DrTable &amp; RowChanged
		/// </summary>
        NewItem = 0,

        /// <summary>
        /// View mode: user choose an Item to view.
        /// + UserView - fill DrTable &amp; RowChanged
        /// </summary>
        ViewItem = 1,

		/// <summary>
		/// Edit mode: user choose or Create an Item to edit.
		/// + UserEdit - fill DrTable &amp; RowChanged
		/// </summary>
		EditItem = 2,
		/// <summary>
		/// Transition: User click save &amp; AutoRefresh is ON.
		/// + UserEdit - GetValue(...)
		/// </summary>
		PrepareSave = 3,

        /// <summary>
        /// Transition: Happen after Save &amp; AutoRefresh is ON. No data editing.
        /// + UserView - GetValue(...) - To take Key after insert.
        /// + UserEdit - SetValue(...)
        /// </summary>
        AfterSave = 4,

		/// <summary>
		/// NotUserAction: set i18n resource after setting Entity.ShowLabel, Entity.Caption, Entity.I18nResource
		/// </summary>
		SetI18n = 5,

        /// <summary>
        /// NotUserAction: set permission on form
        /// </summary>
        SetPermission = 6,

        // Other names the forms use for the user modes.
        New = NewItem, Create = NewItem, Insert = NewItem, View = ViewItem, Edit = EditItem
    }
}
