namespace TalriRo.AutoUpdate
{
    public delegate void ShowHandler(); // for Show() call
	/// <summary>
	/// NORMAl is 0, so it is the default state value.
	/// </summary>
	public enum DownloadState { NORMAl, RUNNING, FINISHED, CANCEL, ERROR }
}
