namespace calravia.common.utils
{
    #region ExternFileUtilsInternalDelegate
    /// <summary>
    /// Receives the new value of the extra directory when it changes.
    /// </summary>
    public delegate void ExtraDirChangedHandler(string dirNewValue);
    public delegate void ZipEventHandler(object sender, string arg);
    #endregion
}
