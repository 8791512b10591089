namespace calravia.common.utils
{
    #region ExternFileUtilsInternalDelegate
    /// <summary>
    /// Receives the new value of the extra directory when it changes.
    /// </summary>
    public delegate void ExtraDirChangedHandler(string dirNewValue);
    public delegate void ZipEventHandler(object sender, string arg);
    /// <summary>
    /// The sender type of BTUtil.ZipEvent.
    /// </summary>
    public interface IZippable
    {
    }
    #endregion
}
