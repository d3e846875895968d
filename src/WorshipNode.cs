/// <summary>
/// Three guild draw reply parsers, each reading shorts from the cache: the used and allowed draw
/// counts, the drawn prize ID, and a collect result; values stay until the next Read.
/// </summary>
public class WorshipOpenNode
{ 

    public short count;

    public short limitCount;

    public WorshipOpenNode()
    {    
    }

    public void Read(Cache cache)
    {
        
        count = cache.ReadShort();
        limitCount = cache.ReadShort();

    }
}



public class WorshipStartNode
{

    /// <summary>
    /// 返回中奖的id
    /// </summary>
    public short id;


    public WorshipStartNode()
    {

    }


    public void Read(Cache cache)
    {
        id = cache.ReadShort();
    }
}



public class WorshipGetNode
{

   public short result;

    public WorshipGetNode()
    {    
    }

    public void Read(Cache cache)
    {
        result = cache.ReadShort();
    }
}
