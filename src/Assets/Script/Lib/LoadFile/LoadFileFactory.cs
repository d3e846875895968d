namespace Assets.Script.Lib.LoadFile
{
    /// <summary>
    /// Makes the loader for a table name over that table's CSV bytes.
    /// </summary>
    public class LoadFileFactory
    {
        public LoadFile GetLoadFile(string name, byte[] asset)
        {
            switch (name)
            {
                case "monster":
                    return new LoadMonster(asset);
                case "buff":
                    return new LoadBuff(asset);
                case "partner":
                    return new LoadPartner(asset);
                default:
                    return null;
            }
        }
    }
}
