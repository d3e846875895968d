namespace Assets.Script.Lib.LoadFile
{
    /// <summary>
    /// A table loader: LoadConfigurationFile starts parsing its asset.
    /// </summary>
    public interface LoadFile
    {
        void LoadConfigurationFile();
    }
}
