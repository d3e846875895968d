using System;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class DataBaseTests
{
    /// <summary>
    /// A DataBase on an inactive object, its TextAsset fields filled from src/Data by field name
    /// (itemAsset from item.csv) as the scene's inspector did; Awake runs when the object is
    /// activated.
    /// </summary>
    static DataBase NewDataBase()
    {
        GameObject root = new GameObject("SceneRoot");
        root.SetActive(false);
        DataBase db = root.AddComponent<DataBase>();
        foreach (FieldInfo field in typeof(DataBase).GetFields())
            if (field.FieldType == typeof(TextAsset))
            {
                string table = field.Name.Substring(0, field.Name.Length - "Asset".Length);
                field.SetValue(db, new TextAsset(File.ReadAllBytes(PlayerSession.Repository("src/Data/" + table + ".csv"))));
            }
        root.SetActive(true);
        return db;
    }

    [Fact]
    public void AwakeFillsMonsterBuffAndPartnerOnLoaderThreads()
    {
        DataBase db = NewDataBase();
        for (int i = 0; i < 200 && (db.monster.Count < 3 || db.buff.Count < 3 || db.partner.Count < 2); i++)
            Thread.Sleep(20);

        Assert.Equal("山贼", db.monster[1050131].m_strName);
        Assert.Equal(3, db.monster[1050131].m_nMapID);
        Assert.Equal(500f, db.monster[1050131].m_vCoordinate.x);
        Assert.Equal("buff_speed", db.buff[100103].m_strIcon);
        Assert.Equal("阿青", db.partner[1070021].m_strName);
    }

    [Fact]
    public void LazyTablesAreReadOnFirstUseAndKeepTheFirstRowOfARepeatedId()
    {
        DataBase db = NewDataBase();
        db.artificeAsset = new TextAsset("id,name,level\n1,初炼,1\n1,重炼,5\n2,精炼,10\n");

        Assert.Null(db.artifice_);
        Assert.Equal(2, db.artifice.Count);
        Assert.Equal("初炼", db.artifice[1].m_strName);
        Assert.Equal(10, db.artifice[2].m_nLevel);
        // Skill and task rows are found by their leading id and read in field order.
        Assert.Equal("清剿山贼", db.GetTask(100008).m_strTaskname);
        Assert.Equal(1060003, db.GetTask(100008).m_nGetnpc);
        Assert.Equal("基础剑法", db.GetSkill(10100501).m_strName);
        Assert.Null(db.GetSkill(999));
    }
}
