/*
 * Fills a subclass's public fields from one comma-separated line by position. Fields are taken in
 * metadata-token order; strings are stored as they are, and ints are parsed, with a failed parse
 * logged and stored as 0.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Reflection;
using Assets.Script.Lib.Log;

public class BaseTp
{
	public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(GameSceneHandle));

    public void Read(String s)
    {
        String[] slist = s.Split(',');
        Type type = GetType();
        int i = 0;
        foreach (FieldInfo info in type.GetFields().OrderBy(f =>  f.MetadataToken).ToArray())
        {
            if (info.FieldType == typeof(String))
            {
				info.SetValue(this, slist[i]);
            }
            else if (info.FieldType == typeof(int))
            {
                int value = 0;
                try
                {
                    value = int.Parse(slist[i]);
                }
                catch (Exception e)
                {
                    log.Error("read tp exception:" + e);
                }
                info.SetValue(this, value);
            }
            // A field of any other type is left unset but still uses one value, so later fields
            // stay aligned.
            ++i;
        }
    }
}
