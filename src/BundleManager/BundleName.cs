namespace BundleManager
{
    /// <summary>
    /// The asset bundles the game loads.
    /// </summary>
    public enum BundleName
    {
        bg,
        character,
        illust,
        minicut,
        insertimg,
        share_illust,
        record,
        prologue,
        ending
    }
}
