/*
 * Holds the game's configuration tables as a Unity component, each read from a TextAsset assigned
 * on the component and exposed as a dictionary keyed by one id column, or in one case as a list.
 * Most tables are built lazily: the first read of a property parses the asset bytes with
 * CsvImporter.Parser into a backing array, then copies the rows into a dictionary, keeping the
 * first row for each key and logging any later duplicate. The monster, buff and partner tables are
 * filled instead by OpenLoadFile from Awake, so they stay null until Awake has run. Skills and
 * tasks are found line by line in the raw text and cached per id once found. Several reward tables
 * also unpack a bracketed reward string into numeric item id and count fields before the row is
 * stored.
 */
using System.Collections.Generic;
using System;
using UnityEngine; 
using Assets.Script.Lib.LoadFile;
using Object = UnityEngine.Object;


/// <summary>
/// 数据的读取包括代码配置的读取和面向策划配置的读取
/// 读取主要是将数据解析到Unity对象中
/// </summary>
public class DataBase : MonoBehaviour
{
    /*系统配置数据*/
    public TextAsset buffAsset; 
    /// <summary>
    /// Plain field with no lazy getter: OpenLoadFile assigns it from buffAsset, so it is null until
    /// Awake, or a direct call to OpenLoadFile, has run.
    /// </summary>
    public Dictionary<int, BaseBuffTemplate> buff;  
    /// <summary>
    /// Source asset for the artifice table; it must be assigned before the first read of artifice,
    /// because the getter reads artificeAsset.bytes directly and a missing asset throws
    /// NullReferenceException there.
    /// </summary>
    public TextAsset artificeAsset;
    /// <summary>
    /// Backing cache for artifice. It is public, so other code can read it directly, but it stays
    /// null until the artifice getter has run once; setting it back to null makes the next read
    /// parse the asset again.
    /// </summary>
    public Dictionary<int,BaseArtificeTemplate> artifice_;
    /// <summary>
    /// Parsed rows in file order, kept after indexing; only the artifice getter writes it.
    /// </summary>
    BaseArtificeTemplate[] _artifice;
    /// <summary>
    /// Lookup from m_nId to artifice row. The first read parses and indexes the asset; while the
    /// backing field stays non-null, later reads return that same dictionary instance, so a change
    /// made through one caller is seen by every other caller.
    /// </summary>
    public Dictionary<int, BaseArtificeTemplate> artifice
    {
        get
        {
            // Null is the only "not loaded" signal. If the parser returns an empty array, the
            // dictionary stays empty but non-null and the asset is not parsed again.
            if (artifice_ == null)
            {
                artifice_ = new Dictionary<int, BaseArtificeTemplate>();
                // The raw bytes of the asset go to the parser, which returns one template object
                // per parsed row.
                _artifice = CsvImporter.Parser<BaseArtificeTemplate>(artificeAsset.bytes);
                foreach (BaseArtificeTemplate template in _artifice)
                {
                    // First row wins for a repeated id; each later one is dropped and logged.
                    // Example: rows with ids 5, 7, 5 give two entries, with 5 mapped to the first
                    // row.
                    if (!artifice_.ContainsKey(template.m_nId))
                        artifice_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_artifice m_nId is error:" + template.m_nId);
                }
            }
            // Returns the cached dictionary on every call after the first, without touching
            // cueAsset or the parser again.
            return artifice_;
        }
    }
    /// <summary>
    /// Source asset for cue; it is read only when cue is first accessed, not at Awake.
    /// </summary>
    public TextAsset cueAsset;
    /// <summary>
    /// Public backing dictionary for cue, null until the cue getter has built it.
    /// </summary>
    public Dictionary<int, BaseCueTemplate> cue_;
    BaseCueTemplate[] _cue;
    /// <summary>
    /// Cue rows keyed by m_nId, built on first read with the same parse-then-index steps as
    /// artifice.
    /// </summary>
    public Dictionary<int, BaseCueTemplate> cue
    {
        get
        {
            if (cue_ == null)
            {
                cue_ = new Dictionary<int, BaseCueTemplate>();
                _cue = CsvImporter.Parser<BaseCueTemplate>(cueAsset.bytes);
                foreach (BaseCueTemplate template in _cue)
                {
                    // A repeated m_nId keeps the earlier cue row and logs the later one.
                    if (!cue_.ContainsKey(template.m_nId))
                        cue_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_cue m_nId is error:" + template.m_nId);
                }
            }
            return cue_;
        }
    }
    /// <summary>
    /// Source asset for forms; the getter reads its bytes on the first access.
    /// </summary>
    public TextAsset formsAsset;
    public Dictionary<int, BaseFormsTemplate> forms_;
    BaseFormsTemplate[] _forms;
    /// <summary>
    /// Forms rows keyed by m_nId, parsed lazily on first read and reused afterwards.
    /// </summary>
    public Dictionary<int, BaseFormsTemplate> forms
    { 
        get
        {
            if (forms_ == null)
            {
                forms_ = new Dictionary<int, BaseFormsTemplate>();
                _forms = CsvImporter.Parser<BaseFormsTemplate>(formsAsset.bytes);
                foreach (BaseFormsTemplate template in _forms)
                {
                    // Rows are indexed in file order, so with a repeated id the one nearer the top
                    // of the file is the one kept.
                    if (!forms_.ContainsKey(template.m_nId))
                        forms_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_forms m_nId is error:" + template.m_nId);
                }
            }
            return forms_;
        }
    }
    /// <summary>
    /// Source asset for gemAdd, parsed on first access to gemAdd.
    /// </summary>
    public TextAsset gemAddAsset;
    public Dictionary<int,BaseGemAddTemplate> gemAdd_;
    BaseGemAddTemplate[] _gemAdd;
    /// <summary>
    /// gemAdd rows keyed by m_nId; nothing is loaded until this getter is first read.
    /// </summary>
    public Dictionary<int, BaseGemAddTemplate> gemAdd
    {
        get
        {
            if (gemAdd_ == null)
            {
                gemAdd_ = new Dictionary<int, BaseGemAddTemplate>();
                _gemAdd = CsvImporter.Parser<BaseGemAddTemplate>(gemAddAsset.bytes);
                foreach (BaseGemAddTemplate template in _gemAdd)
                {
                    // Only the first gemAdd row per m_nId is stored; a duplicate is logged with
                    // its id.
                    if (!gemAdd_.ContainsKey(template.m_nId))
                        gemAdd_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_gemAdd m_nId is error:" + template.m_nId);
                }
            }
            return gemAdd_;
        }
    }
    /// <summary>
    /// Source asset for item, parsed on first access.
    /// </summary>
    public TextAsset itemAsset;
    public Dictionary<int, BaseItemTemplate> item_;
    BaseItemTemplate[] _item;
    /// <summary>
    /// Item rows keyed by m_nId. The returned dictionary is shared, so removing or replacing
    /// entries through it changes what every later reader sees.
    /// </summary>
    public Dictionary<int, BaseItemTemplate> item
    {
        get
        {
            if (item_ == null)
            {
                item_ = new Dictionary<int, BaseItemTemplate>();
                _item = CsvImporter.Parser<BaseItemTemplate>(itemAsset.bytes);
                foreach (BaseItemTemplate template in _item)
                {
                    // For a duplicate m_nId the existing entry is left in place and the repeat is
                    // only logged.
                    if (!item_.ContainsKey(template.m_nId))
                        item_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_item m_nId is error:" + template.m_nId);
                }
            }
            return item_;
        }
    }
    /// <summary>
    /// Source asset for levelup, parsed on first access.
    /// </summary>
    public TextAsset levelupAsset;
    public Dictionary<int, BaseLevelupTemplate> levelup_;
    BaseLevelupTemplate[] _levelup;
    /// <summary>
    /// Levelup rows keyed by m_nId, built lazily the same way as the other id tables.
    /// </summary>
    public Dictionary<int, BaseLevelupTemplate> levelup
    {
        get
        {
            if (levelup_ == null)
            {
                levelup_ = new Dictionary<int, BaseLevelupTemplate>();
                _levelup = CsvImporter.Parser<BaseLevelupTemplate>(levelupAsset.bytes);
                foreach (BaseLevelupTemplate template in _levelup)
                {
                    // A repeated m_nId keeps the first levelup row and logs the later one.
                    if (!levelup_.ContainsKey(template.m_nId))
                        levelup_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_levelup m_nId is error:" + template.m_nId);
                }
            }
            return levelup_;
        }
    }
    /// <summary>
    /// Source asset for scene, parsed on first access.
    /// </summary>
    public TextAsset sceneAsset;
    public Dictionary<int, BaseSceneTemplate> scene_;
    BaseSceneTemplate[] _scene;
    /// <summary>
    /// Scene rows keyed by m_nId; the first read does the parse and indexing, later reads only
    /// return the cache.
    /// </summary>
    public Dictionary<int, BaseSceneTemplate> scene
    {
        get
        {
            if (scene_ == null)
            {
                scene_ = new Dictionary<int, BaseSceneTemplate>();
                _scene = CsvImporter.Parser<BaseSceneTemplate>(sceneAsset.bytes);
                foreach (BaseSceneTemplate template in _scene)
                {
                    // Duplicate scene ids keep the first row; each later row is logged and
                    // skipped.
                    if (!scene_.ContainsKey(template.m_nId))
                        scene_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_scene m_nId is error:" + template.m_nId);
                }
            }
            return scene_; 
        }
    }
    /// <summary>
    /// Source asset for meridian, parsed on first access.
    /// </summary>
    public TextAsset meridianAsset;
    public Dictionary<int, BaseMeridianTemplate> meridian_;
    BaseMeridianTemplate[] _meridian;
    /// <summary>
    /// Meridian rows keyed by m_nId, loaded on first read.
    /// </summary>
    public Dictionary<int, BaseMeridianTemplate> meridian
    {
        get
        {
            if (meridian_ == null)
            {
                meridian_ = new Dictionary<int, BaseMeridianTemplate>();
                _meridian = CsvImporter.Parser<BaseMeridianTemplate>(meridianAsset.bytes);
                foreach (BaseMeridianTemplate template in _meridian)
                {
                    // Only the first meridian row for a given m_nId is stored.
                    if (!meridian_.ContainsKey(template.m_nId))
                        meridian_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_meridian m_nId is error:" + template.m_nId);
                }
            }
            return meridian_; 
        }
    }
    /// <summary>
    /// Source for the monster table; unlike most assets here, it is read eagerly in OpenLoadFile
    /// during Awake.
    /// </summary>
    public TextAsset monsterAsset;
    /// <summary>
    /// Filled by OpenLoadFile from the loader returned for "monster"; it has no getter of its own,
    /// so it is null before Awake.
    /// </summary>
    public Dictionary<int, BaseMonsterTemplate> monster;
    /// <summary>
    /// Source asset for npc, parsed on first access to npc.
    /// </summary>
    public TextAsset npcAsset;
    public Dictionary<int, BaseNpcTemplate> npc_;
    /// <summary>
    /// Public raw array of parsed npc rows in file order. It is null until the npc getter has run,
    /// and it keeps any rows whose duplicate ids were left out of the dictionary.
    /// </summary>
    public BaseNpcTemplate[] _npc;
    /// <summary>
    /// Npc rows keyed by m_nId, built lazily; _npc is filled as a side effect of the first read.
    /// </summary>
    public Dictionary<int, BaseNpcTemplate> npc
    {
        get
        {
            if (npc_ == null)
            {
                npc_ = new Dictionary<int, BaseNpcTemplate>();
                _npc = CsvImporter.Parser<BaseNpcTemplate>(npcAsset.bytes);
                foreach (BaseNpcTemplate template in _npc)
                {
                    // For a repeated m_nId the dictionary keeps the first npc row, while _npc
                    // still holds both.
                    if (!npc_.ContainsKey(template.m_nId))
                        npc_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_npc m_nId is error:" + template.m_nId);
                }
            }
            return npc_;
        }
    }
    /// <summary>
    /// Source for the partner table, read eagerly in OpenLoadFile rather than lazily.
    /// </summary>
    public TextAsset partnerAsset;
    /// <summary>
    /// Filled by OpenLoadFile through the "partner" loader; it has no lazy getter and is null
    /// before Awake.
    /// </summary>
    public Dictionary<int, BasePartnerTemplate> partner;
    /// <summary>
    /// Source asset for player, parsed on first access.
    /// </summary>
    public TextAsset playerAsset;
    public Dictionary<int, BasePlayerTemplate> player_;
    BasePlayerTemplate[] _player;
    /// <summary>
    /// Player rows keyed by m_nId, parsed and indexed on the first read.
    /// </summary>
    public Dictionary<int, BasePlayerTemplate> player
    {
        get
        {
            if (player_ == null)
            {
                player_ = new Dictionary<int, BasePlayerTemplate>();
                _player = CsvImporter.Parser<BasePlayerTemplate>(playerAsset.bytes);
                foreach (BasePlayerTemplate template in _player)
                {
                    // Duplicate player ids keep the first row and log the rest.
                    if (!player_.ContainsKey(template.m_nId))
                        player_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_player m_nId is error:" + template.m_nId);
                }
            }
            return player_;
        }
    }
    /// <summary>
    /// Source asset for position, parsed on first access.
    /// </summary>
    public TextAsset positionAsset;
    public Dictionary<int, BasePositionTemplate> position_;
    BasePositionTemplate[] _position;
    /// <summary>
    /// Position rows keyed by m_nId, loaded the first time this property is read.
    /// </summary>
    public Dictionary<int, BasePositionTemplate> position
    {
        get
        {
            if (position_ == null)
            {
                position_ = new Dictionary<int, BasePositionTemplate>();
                _position = CsvImporter.Parser<BasePositionTemplate>(positionAsset.bytes);
                foreach (BasePositionTemplate template in _position)
                {
                    // A repeated m_nId in the position table is logged and the earlier row kept.
                    if (!position_.ContainsKey(template.m_nId))
                        position_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_position m_nId is error:" + template.m_nId);
                }
            }
            return position_;
        }
    }
    /// <summary>
    /// Raw text source for skills; GetSkill reads its text on the first call rather than passing
    /// bytes to CsvImporter.
    /// </summary>
    public TextAsset skillAsset;
    /// <summary>
    /// All lines of skillAsset, split on '\n', filled on the first GetSkill call. A line that ended
    /// in "\r\n" keeps its trailing '\r', and a final newline leaves an empty last entry.
    /// </summary>
    private List<string> m_skillList;
    /// <summary>
    /// Skill rows already parsed by GetSkill, keyed by the id that was asked for; only successful
    /// lookups are stored, so a missing id is searched for again on every call.
    /// </summary>
    private Dictionary<int, BaseSkillTemplate> m_dicSkill;
    /// <summary>
    /// Returns the skill row whose text line starts with the id and a comma: the first request for
    /// an id scans the lines and parses the match, and later requests return the cached object.
    /// When no line matches, it logs and returns null.
    /// </summary>
    public BaseSkillTemplate GetSkill(int skillID)
    {
        // m_skillList is the loaded flag, and m_dicSkill is created in the same branch, so both
        // exist before the cache check below.
        if (m_skillList == null)
        {
            m_skillList = new List<string>();
            m_dicSkill = new Dictionary<int, BaseSkillTemplate>();
   
            // Splits the asset's text rather than its bytes, so each line is parsed on demand by
            // BaseSkillTemplate.Read instead of all at once.
            string[] lines = skillAsset.text.Split('\n');
            foreach (string s in lines)
            {
                m_skillList.Add(s);
            }
        }
        // Cache hit: the same template object is returned each time, so changes made to it by one
        // caller are seen by the others.
        if (m_dicSkill.ContainsKey(skillID))
        {
            return m_dicSkill[skillID];
        }
        else
        {
            // Takes the first line in file order that begins with the id and a comma, for example
            // "12," for id 12; the comma keeps id 12 from matching a line for 123. This is a
            // linear scan over every line and runs on each cache miss.
            var skillString = m_skillList.Find(item => item.StartsWith(skillID + ","));
            // List.Find returns null when no line matches, which is logged below; an empty string
            // can only match when the id text itself is empty, which an int never gives.
            if (skillString != null && skillString.Length > 0)
            {
                BaseSkillTemplate skillTemplate = new BaseSkillTemplate();
                // Read receives the whole line, including the leading id column used for the
                // match.
                skillTemplate.Read(skillString);
                // The cache key is the requested id, not a field read back from the parsed
                // template.
                m_dicSkill.Add(skillID,skillTemplate);
                return skillTemplate;
            }
            else
            {
                Debug.LogError("database error skill id:" + skillID);
            }
        }
        // Reached only when no line matched and the error has been logged.
        return null;
    }

    public TextAsset storyAsset;
    public Dictionary<int, BaseStoryTemplate> story_;
    BaseStoryTemplate[] _story;
    public Dictionary<int, BaseStoryTemplate> story
    {
        get
        {
            if (story_ == null)
            {
                story_ = new Dictionary<int, BaseStoryTemplate>();
                _story = CsvImporter.Parser<BaseStoryTemplate>(storyAsset.bytes);
                foreach (BaseStoryTemplate template in _story)
                {
                    if (!story_.ContainsKey(template.m_nId))
                        story_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_story m_nId is error:" + template.m_nId);
                }
            }
            return story_;
        }
    }
    public TextAsset suitAsset;
    public Dictionary<int, BaseSuitTemplate> suit_;
    BaseSuitTemplate[] _suit;
    public Dictionary<int, BaseSuitTemplate> suit
    {
        get
        {
            if (suit_ == null)
            {
                suit_ = new Dictionary<int, BaseSuitTemplate>();
                _suit = CsvImporter.Parser<BaseSuitTemplate>(suitAsset.bytes);
                foreach (BaseSuitTemplate template in _suit)
                {
                    if (!suit_.ContainsKey(template.m_nId))
                        suit_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_suit m_nId is error:" + template.m_nId);
                }
            }
            return suit_;
        }
    }

    /// <summary>
    /// Raw text source for tasks; GetTask splits its text on the first call.
    /// </summary>
    public TextAsset taskAsset;
    /// <summary>
    /// All lines of taskAsset split on '\n', filled once on the first GetTask call; a trailing '\r'
    /// from CRLF line endings stays on each line.
    /// </summary>
    private List<string> m_listTask;
    /// <summary>
    /// Task rows parsed so far, keyed by requested id; failed lookups are not stored.
    /// </summary>
    private Dictionary<int, BaseTaskTemplate> m_dicTask;
    /// <summary>
    /// Finds a task by matching a line prefix of "id,", parses it with BaseTaskTemplate.Read on
    /// first request and caches it; an id with no line logs an error and yields null.
    /// </summary>
    public BaseTaskTemplate GetTask(int taskID)
    {
        // The list and the cache are created together, so the cache check below always has a
        // dictionary to look in.
        if (m_listTask == null)
        {
            m_listTask = new List<string>();
            m_dicTask = new Dictionary<int, BaseTaskTemplate>();

            string[] lines = taskAsset.text.Split('\n');
            foreach (string s in lines)
            {
                m_listTask.Add(s);
            }
        }
        // Each parsed task is reused, so callers share one template object per id.
        if (m_dicTask.ContainsKey(taskID))
        {
            return m_dicTask[taskID];
        }
        else
        {
            // First match in file order wins if several lines start with the same id. Example: for
            // id 7, a line "7,..." matches, but "70,..." and "17,..." do not.
            var taskString = m_listTask.Find(item => item.StartsWith(taskID + ","));
            if (taskString != null && taskString.Length > 0)
            {
                BaseTaskTemplate taskTemplate = new BaseTaskTemplate();
                // The template parses the full matched line, id column included.
                taskTemplate.Read(taskString);
                // Stored under the requested taskID, so the cache key matches the value that was
                // searched for.
                m_dicTask.Add(taskID, taskTemplate);
                return taskTemplate;
            }
            else
            {
                Debug.LogError("database error task id:" + taskID);
            }
        }
        // Returned after the not-found error is logged; a later call with the same id repeats the
        // scan.
        return null;
    }

    /// <summary>
    /// 神秘伙伴
    /// </summary>
    public TextAsset secretPartnerTaskAsset;
    /// <summary>
    /// Backing dictionary for secPartnerTask; private, so only the getter below fills it.
    /// </summary>
    private Dictionary<int, BaseSecretPartnerTaskTemplate> secPartnerTask_;
    BaseSecretPartnerTaskTemplate[] _secPartnerTask;
    /// <summary>
    /// Secret-partner task rows keyed by m_Id; on the first read each row's award string is split
    /// into m_AwardId and m_AwardCount before the row is stored.
    /// </summary>
    public Dictionary<int, BaseSecretPartnerTaskTemplate> secPartnerTask
    {
        get
        {
            if (secPartnerTask_ == null)
            {
                secPartnerTask_ = new Dictionary<int, BaseSecretPartnerTaskTemplate>();
                // Parses the whole asset first; the award fields are filled in the loop after
                // that.
                _secPartnerTask = CsvImporter.Parser<BaseSecretPartnerTaskTemplate>(secretPartnerTaskAsset.bytes);
                foreach (BaseSecretPartnerTaskTemplate template in _secPartnerTask)
                {
                    // m_Award holds a bracketed pair. Every '[', ']', '{' and '}' is removed
                    // wherever it occurs, so grouping comes only from the order of values.
                    // Example: "[{1001，5}]" becomes "1001，5".
                    string temp = template.m_Award;

                    temp = temp.Replace("[", string.Empty);
                    temp = temp.Replace("]", string.Empty);
                    temp = temp.Replace("{", string.Empty);
                    temp = temp.Replace("}", string.Empty);

                    // Splits on the full-width comma '，' (U+FF0C), not the ASCII comma, so a value
                    // separated with ',' stays in one piece and then fails the count check or the
                    // parse.
                    string[] reString = temp.Split('，');
                    int rewardCount = reString.Length / 2;

                    // Exactly one id and one count are accepted, unlike the reward tables below
                    // that allow any even number of values. Example: "1001，5，1002，1" gives four
                    // pieces, so the getter logs and returns null for this read.
                    if (reString.Length != 2)
                    {
                        Debug.LogError("神秘伙伴奖励配置信息个数不正确！");
                        return null;
                    }
                    // A non-numeric piece makes Int32.Parse throw, which is logged here; the row
                    // is still stored below, with m_AwardId possibly set and m_AwardCount not.
                    try
                    {
                        // With "1001，5" this sets m_AwardId to 1001 and m_AwardCount to 5.
                        template.m_AwardId = Int32.Parse(reString[0]);
                        template.m_AwardCount = Int32.Parse(reString[1]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("处理分享有礼奖励物品配置表时发生错误： " + e.ToString());
                    }

                    // Keyed by m_Id; for a repeated id the first row is kept and the later one
                    // logged.
                    if (!secPartnerTask_.ContainsKey(template.m_Id))
                        secPartnerTask_.Add(template.m_Id, template);
                    else
                        Debug.LogError("_task m_nId is error:" + template.m_Id);
                }
            }
            return secPartnerTask_;
        }
    }

    /// <summary>
    /// 练体
    /// </summary>
    public TextAsset trainBodyAsset;
    /// <summary>
    /// Public backing dictionary for trainBody, null until first read.
    /// </summary>
    public Dictionary<int, BaseTrainbodyTemplate> trainBody_;
    BaseTrainbodyTemplate[] _trainBody;
    /// <summary>
    /// Train-body rows keyed by m_nId, parsed from trainBodyAsset on the first read.
    /// </summary>
    public Dictionary<int, BaseTrainbodyTemplate> trainBody
    {
        get
        {
            if (trainBody_ == null)
            {
                trainBody_ = new Dictionary<int, BaseTrainbodyTemplate>();
                _trainBody = CsvImporter.Parser<BaseTrainbodyTemplate>(trainBodyAsset.bytes);
                foreach (BaseTrainbodyTemplate template in _trainBody)
                {
                    // Duplicate m_nId values keep the first train-body row.
                    if (!trainBody_.ContainsKey(template.m_nId))
                        trainBody_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_trainBody m_nId is error:" + template.m_nId);
                }
            }
            return trainBody_;
        }
    }

    /// <summary>
    /// 日常
    /// </summary>
    public TextAsset dailyAsset;
    /// <summary>
    /// Public backing dictionary for daily, null until first read.
    /// </summary>
    public Dictionary<int, BaseDailyTemplate> daily_;
    BaseDailyTemplate[] _daily;
    /// <summary>
    /// Daily rows keyed by m_nId, loaded lazily from dailyAsset.
    /// </summary>
    public Dictionary<int, BaseDailyTemplate> daily
    {
        get
        {
            if (daily_ == null)
            {
                daily_ = new Dictionary<int, BaseDailyTemplate>();
                _daily = CsvImporter.Parser<BaseDailyTemplate>(dailyAsset.bytes);
                foreach (BaseDailyTemplate template in _daily)
                {
                    // The first daily row per m_nId is stored; repeats are logged.
                    if (!daily_.ContainsKey(template.m_nId))
                        daily_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_daily m_nId is error:" + template.m_nId);
                }
            }
            return daily_;
        }
    }

    /// <summary>
    /// 淬炼表
    /// </summary>
    public TextAsset refineAsset;
    /// <summary>
    /// Public backing dictionary for refine, null until first read.
    /// </summary>
    public Dictionary<int, BaseRefineTemplate> refine_;
    BaseRefineTemplate[] _refine;
    /// <summary>
    /// Refine rows keyed by m_nId, built on first access from refineAsset.
    /// </summary>
    public Dictionary<int, BaseRefineTemplate> refine
    {
        get
        {
            if (refine_ == null)
            {
                refine_ = new Dictionary<int, BaseRefineTemplate>();
                _refine = CsvImporter.Parser<BaseRefineTemplate>(refineAsset.bytes);
                foreach (BaseRefineTemplate template in _refine)
                {
                    // A repeated refine id is logged and the earlier row kept.
                    if (!refine_.ContainsKey(template.m_nId))
                        refine_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_refine m_nId is error:" + template.m_nId);
                }
            }
            return refine_;
        }
    }

    /// <summary>
    /// Source asset for skillForms, parsed on first access.
    /// </summary>
    public TextAsset skillFormsAsset;
    public Dictionary<int, BaseSkillFormsTemplate> skillForms_;
    BaseSkillFormsTemplate[] _skillForms;
    /// <summary>
    /// Skill-form rows keyed by m_nId, loaded on first read and separate from the line-based
    /// GetSkill lookup.
    /// </summary>
    public Dictionary<int, BaseSkillFormsTemplate> skillForms
    {
        get
        {
            if (skillForms_ == null)
            {
                skillForms_ = new Dictionary<int, BaseSkillFormsTemplate>();
                _skillForms = CsvImporter.Parser<BaseSkillFormsTemplate>(skillFormsAsset.bytes);
                foreach (BaseSkillFormsTemplate template in _skillForms)
                {
                    // The first skill-form row per m_nId wins; later ones are logged.
                    if (!skillForms_.ContainsKey(template.m_nId))
                        skillForms_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_skillFroms m_nId is error:" + template.m_nId);
                }
            }
            return skillForms_; 
        }
    }


    /// <summary>
    /// Source asset for equipAdd, parsed on first access.
    /// </summary>
    public TextAsset equipAddAsset;
    public Dictionary<int, BaseAddTemplate> equipAdd_;
    BaseAddTemplate[] _equipAdd;
    /// <summary>
    /// Equipment add rows keyed by m_nId, parsed from equipAddAsset as BaseAddTemplate on first
    /// read.
    /// </summary>
    public Dictionary<int, BaseAddTemplate> equipAdd
    {
        get
        {
            if (equipAdd_ == null)
            {
                equipAdd_ = new Dictionary<int, BaseAddTemplate>();
                _equipAdd = CsvImporter.Parser<BaseAddTemplate>(equipAddAsset.bytes);
                foreach (BaseAddTemplate template in _equipAdd)
                {
                    // For a repeated id only the first BaseAddTemplate row is kept.
                    if (!equipAdd_.ContainsKey(template.m_nId))
                        equipAdd_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_equipAdd m_nId is error:" + template.m_nId);
                }
            }
            return equipAdd_;
        }
    }

    /// <summary>
    /// Source asset for equipAttr, parsed on first access.
    /// </summary>
    public TextAsset equipAttrAsset;
    public Dictionary<int, BaseAttTemplate> equipAttr_;
    BaseAttTemplate[] _equipAttr;
    /// <summary>
    /// Equipment attribute rows keyed by m_nId, built lazily as BaseAttTemplate.
    /// </summary>
    public Dictionary<int, BaseAttTemplate> equipAttr
    {
        get
        {
            if (equipAttr_ == null)
            {
                equipAttr_ = new Dictionary<int, BaseAttTemplate>();
                _equipAttr = CsvImporter.Parser<BaseAttTemplate>(equipAttrAsset.bytes);
                foreach (BaseAttTemplate template in _equipAttr)
                {
                    // Duplicate attribute ids are logged; the first row stays.
                    if (!equipAttr_.ContainsKey(template.m_nId))
                        equipAttr_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_equipAttr m_nId is error:" + template.m_nId);
                }
            }
            return equipAttr_;
        }
    }

    /// <summary>
    /// Source asset for equipCoeff, parsed on first access.
    /// </summary>
    public TextAsset equipCoeffAsset;
    public Dictionary<int, BaseCoefficientTemplate> equipCoeff_;
    BaseCoefficientTemplate[] _equipCoeff;
    /// <summary>
    /// Coefficient rows keyed by m_nId, parsed from equipCoeffAsset on first read.
    /// </summary>
    public Dictionary<int, BaseCoefficientTemplate> equipCoeff
    {
        get
        {
            if (equipCoeff_ == null)
            {
                equipCoeff_ = new Dictionary<int, BaseCoefficientTemplate>();
                _equipCoeff = CsvImporter.Parser<BaseCoefficientTemplate>(equipCoeffAsset.bytes);
                foreach (BaseCoefficientTemplate template in _equipCoeff)
                {
                    // A repeated coefficient id keeps the first row.
                    if (!equipCoeff_.ContainsKey(template.m_nId))
                        equipCoeff_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_equipCoeff m_nId is error:" + template.m_nId);
                }
            }
            return equipCoeff_;
        }
    }

    /// <summary>
    /// Source asset for equipRecoeff, parsed on first access.
    /// </summary>
    public TextAsset equipRecoeffAsset;
    public Dictionary<int, BaseRecoefficientTemplate> equipRecoeff_;
    BaseRecoefficientTemplate[] _equipRecoeff;
    /// <summary>
    /// Recoefficient rows keyed by m_nId, loaded lazily from equipRecoeffAsset; a separate table
    /// from equipCoeff.
    /// </summary>
    public Dictionary<int, BaseRecoefficientTemplate> equipRecoeff
    {
        get
        {
            if (equipRecoeff_ == null)
            {
                equipRecoeff_ = new Dictionary<int, BaseRecoefficientTemplate>();
                _equipRecoeff = CsvImporter.Parser<BaseRecoefficientTemplate>(equipRecoeffAsset.bytes);
                foreach (BaseRecoefficientTemplate template in _equipRecoeff)
                {
                    // The first recoefficient row per id is kept and any repeat is logged.
                    if (!equipRecoeff_.ContainsKey(template.m_nId))
                        equipRecoeff_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_equipRecoeff m_nId is error:" + template.m_nId);
                }
            }
            return equipRecoeff_;
        }
    }

    /// <summary>
    /// 洞府
    /// </summary>
    public TextAsset caveAsset;
    /// <summary>
    /// Public backing dictionary for cave, null until first read.
    /// </summary>
    public Dictionary<int, BaseCaveTemplate> cave_;
    private BaseCaveTemplate[] _cave;
    /// <summary>
    /// Cave rows keyed by m_nId, parsed from caveAsset on first read.
    /// </summary>
    public Dictionary<int, BaseCaveTemplate> cave
    {
        get
        {
            if (cave_ == null)
            {
                cave_ = new Dictionary<int, BaseCaveTemplate>();

                _cave = CsvImporter.Parser<BaseCaveTemplate>(caveAsset.bytes);

                foreach (BaseCaveTemplate template in _cave)
                {
                    // For a repeated cave id the first row stays in the dictionary.
                    if (!cave_.ContainsKey(template.m_nId))
                        cave_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_cave m_nId is error:" + template.m_nId);
                }
            }
            return cave_;
        }
    }

    /// <summary>
    /// 洞府奖励
    /// </summary>
    public TextAsset caveRewardAsset;
    /// <summary>
    /// Public backing dictionary for caveReward, null until first read.
    /// </summary>
    public Dictionary<int, BaseCaveRewardTemplate> caveReward_;
    private BaseCaveRewardTemplate[] _caveReward;
    /// <summary>
    /// Cave reward rows keyed by m_nEverntid rather than an id column, so the table holds one row
    /// per m_nEverntid value.
    /// </summary>
    public Dictionary<int, BaseCaveRewardTemplate> caveReward
    {
        get
        {
            if (caveReward_ == null)
            {
                caveReward_ = new Dictionary<int, BaseCaveRewardTemplate>();

                _caveReward = CsvImporter.Parser<BaseCaveRewardTemplate>(caveRewardAsset.bytes);

                foreach (BaseCaveRewardTemplate template in _caveReward)
                {
                    // Two rows with the same m_nEverntid keep the first; the log text names m_nId
                    // but prints m_nEverntid.
                    if (!caveReward_.ContainsKey(template.m_nEverntid))
                        caveReward_.Add(template.m_nEverntid, template);
                    else
                        Debug.LogError("_caveReward m_nId is error:" + template.m_nEverntid);
                }
            }
            return caveReward_;
        }
    }

    /// <summary>
    /// 回根
    /// </summary>
    public TextAsset huigenAsset;
    /// <summary>
    /// Public backing dictionary for huigen, null until first read.
    /// </summary>
    public Dictionary<int, BaseHuigenTemplate> huigen_;
    BaseHuigenTemplate[] _huigen;
    /// <summary>
    /// Huigen rows keyed by m_nId, parsed from huigenAsset on first access.
    /// </summary>
    public Dictionary<int, BaseHuigenTemplate> huigen
    {
        get
        {
            if (huigen_ == null)
            {
                huigen_ = new Dictionary<int, BaseHuigenTemplate>();
                _huigen = CsvImporter.Parser<BaseHuigenTemplate>(huigenAsset.bytes);
                foreach (BaseHuigenTemplate template in _huigen)
                {
                    // A repeated huigen id keeps the first row.
                    if (!huigen_.ContainsKey(template.m_nId))
                        huigen_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_huigen m_nId is error:" + template.m_nId);
                }
            }
            return huigen_;
        }
    }

    /// <summary>
    /// 开始数据
    /// </summary>
    public TextAsset beginAsset;
    /// <summary>
    /// Public backing dictionary for begin, null until first read.
    /// </summary>
    public Dictionary<int, BaseBeginTemplate> begin_;
    BaseBeginTemplate[] _begin;
    /// <summary>
    /// Begin rows keyed by m_nId, loaded on first read.
    /// </summary>
    public Dictionary<int, BaseBeginTemplate> begin
    {
        get
        {
            if (begin_ == null)
            {
                begin_ = new Dictionary<int, BaseBeginTemplate>();
                _begin = CsvImporter.Parser<BaseBeginTemplate>(beginAsset.bytes);
                foreach (BaseBeginTemplate template in _begin)
                {
                    // The first begin row per m_nId is stored.
                    if (!begin_.ContainsKey(template.m_nId))
                        begin_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_begin m_nId is error:" + template.m_nId);
                }
            }
            return begin_;
        }
    }

    /// <summary>
    /// 随机名称
    /// </summary>
    public TextAsset RandomNameAsset;
    /// <summary>
    /// Public backing dictionary for randomName, null until first read.
    /// </summary>
    public Dictionary<int, BaseRandomNameTemplate> randomName_;
    BaseRandomNameTemplate[] _randomName;
    /// <summary>
    /// Random-name rows keyed by m_id, parsed from RandomNameAsset on first read.
    /// </summary>
    public Dictionary<int, BaseRandomNameTemplate> randomName
    {
        get
        {
            if (randomName_ == null)
            {
                randomName_ = new Dictionary<int, BaseRandomNameTemplate>();
                _randomName = CsvImporter.Parser<BaseRandomNameTemplate>(RandomNameAsset.bytes);
                foreach (BaseRandomNameTemplate template in _randomName)
                {
                    // Keyed on m_id; a repeated value keeps the first row.
                    if (!randomName_.ContainsKey(template.m_id))
                        randomName_.Add(template.m_id, template);
                    else
                        Debug.LogError("_begin m_nId is error:" + template.m_id);
                }
            }
            return randomName_;
        }
    }

    /// <summary>
    /// Source asset for teach, parsed on first access.
    /// </summary>
    public TextAsset teachAsset;
    public Dictionary<int, BaseTeachTemplate> teach_;
    BaseTeachTemplate[] _teach;
    /// <summary>
    /// Teach rows keyed by m_nId, built lazily from teachAsset.
    /// </summary>
    public Dictionary<int, BaseTeachTemplate> teach
    {
        get
        {
            if (teach_ == null)
            {
                teach_ = new Dictionary<int, BaseTeachTemplate>();
                _teach = CsvImporter.Parser<BaseTeachTemplate>(teachAsset.bytes);
                foreach (BaseTeachTemplate template in _teach)
                {
                    // Duplicate teach ids are logged and skipped.
                    if (!teach_.ContainsKey(template.m_nId))
                        teach_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_teach m_nId is error:" + template.m_nId);
                }
            }
            return teach_;
        }
    }

    /// <summary>
    /// 成就表
    /// </summary>
    public TextAsset achieveAsset;
    /// <summary>
    /// Public backing dictionary for achieve, null until first read.
    /// </summary>
    public Dictionary<int, BaseAchievementTemplate> achieve_;
    BaseAchievementTemplate[] _achieve;
    /// <summary>
    /// Achievement rows keyed by m_nId, parsed from achieveAsset on the first read.
    /// </summary>
    public Dictionary<int, BaseAchievementTemplate> achieve
    {
        get
        {
            if (achieve_ == null)
            {
                achieve_ = new Dictionary<int, BaseAchievementTemplate>();
                _achieve = CsvImporter.Parser<BaseAchievementTemplate>(achieveAsset.bytes);
                foreach (BaseAchievementTemplate template in _achieve)
                {
                    // The first achievement row per m_nId wins.
                    if (!achieve_.ContainsKey(template.m_nId))
                        achieve_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_achieve m_nId is error:" + template.m_nId);
                }
            }
            return achieve_;
        }
    }
    /// <summary>
    /// 称号表
    /// </summary>
    public TextAsset titleAsset;
    /// <summary>
    /// Public backing dictionary for title, null until first read.
    /// </summary>
    public Dictionary<int, BaseTitleTemplate> title_;
    BaseTitleTemplate[] _title;
    /// <summary>
    /// Title rows keyed by m_nId, loaded on first access.
    /// </summary>
    public Dictionary<int, BaseTitleTemplate> title
    {
        get
        {
            if (title_ == null)
            {
                title_ = new Dictionary<int, BaseTitleTemplate>();
                _title = CsvImporter.Parser<BaseTitleTemplate>(titleAsset.bytes);
                foreach (BaseTitleTemplate template in _title)
                {
                    // A repeated title id keeps the earlier row.
                    if (!title_.ContainsKey(template.m_nId))
                        title_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_title m_nId is error:" + template.m_nId);
                }
            }
            return title_;
        }
    }
    /// <summary>
    /// Source asset for mainbutton, parsed on first access.
    /// </summary>
    public TextAsset mainbuttonAsset;
    public Dictionary<int, BaseMainButtonTemplate> mainbutton_;
    BaseMainButtonTemplate[] _mainbutton;
    /// <summary>
    /// Main-button rows keyed by m_nId, built lazily from mainbuttonAsset.
    /// </summary>
    public Dictionary<int, BaseMainButtonTemplate> mainbutton
    {
        get
        {
            if (mainbutton_ == null)
            {
                mainbutton_ = new Dictionary<int, BaseMainButtonTemplate>();
                _mainbutton = CsvImporter.Parser<BaseMainButtonTemplate>(mainbuttonAsset.bytes);
                foreach (BaseMainButtonTemplate template in _mainbutton)
                {
                    // Duplicate ids keep the first main-button row; the log text says "_title" but
                    // the id printed is from this table.
                    if (!mainbutton_.ContainsKey(template.m_nId))
                        mainbutton_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_title m_nId is error:" + template.m_nId);
                }
            }
            return mainbutton_;
        }
    }
    /// <summary>
    /// 首充
    /// </summary>
    public TextAsset recommendAsset;
    /// <summary>
    /// Public backing dictionary for recommend, null until first read.
    /// </summary>
    public Dictionary<int, BaseRecommendTemplate> recommend_;
    BaseRecommendTemplate[] _recommend;
    /// <summary>
    /// Recommend rows keyed by m_nId, parsed on first read from recommendAsset.
    /// </summary>
    public Dictionary<int, BaseRecommendTemplate> recommend
    {
        get
        {
            if (recommend_ == null)
            {
                recommend_ = new Dictionary<int, BaseRecommendTemplate>();
                _recommend = CsvImporter.Parser<BaseRecommendTemplate>(recommendAsset.bytes);
                foreach (BaseRecommendTemplate template in _recommend)
                {
                    // The first recommend row per m_nId is stored; the log text reuses the
                    // "_title" label.
                    if (!recommend_.ContainsKey(template.m_nId))
                        recommend_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_title m_nId is error:" + template.m_nId);
                }
            }
            return recommend_;
        }
    }

    /// <summary>
    /// 梦幻岛
    /// </summary>
    public TextAsset bwShopAsset;
    /// <summary>
    /// Public backing dictionary for bwShop, null until first read.
    /// </summary>
    public Dictionary<int, BaseBWShopTemplate> bwShop_;
    BaseBWShopTemplate[] _bwShop;
    /// <summary>
    /// Shop rows keyed by m_nId, parsed from bwShopAsset on first read.
    /// </summary>
    public Dictionary<int, BaseBWShopTemplate> bwShop
    {
        get
        {
            if (bwShop_ == null)
            {
                bwShop_ = new Dictionary<int, BaseBWShopTemplate>();
                _bwShop = CsvImporter.Parser<BaseBWShopTemplate>(bwShopAsset.bytes);
                foreach (BaseBWShopTemplate template in _bwShop)
                {
                    // A repeated shop id keeps the first row.
                    if (!bwShop_.ContainsKey(template.m_nId))
                        bwShop_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_bwShop m_nId is error:" + template.m_nId);
                }
            }
            return bwShop_;
        }
    }
    /// <summary>
    /// 副本
    /// </summary>
    public TextAsset dailyBoxAsset;
    /// <summary>
    /// Public backing dictionary for dailyBox, null until first read.
    /// </summary>
    public Dictionary<int, BaseDailyBox> dailyBox_;
    BaseDailyBox[] _dailyBox;
    /// <summary>
    /// Daily box rows keyed by m_nId, loaded lazily as BaseDailyBox.
    /// </summary>
    public Dictionary<int, BaseDailyBox> dailyBox
    {
        get
        {
            if (dailyBox_ == null)
            {
                dailyBox_ = new Dictionary<int, BaseDailyBox>();
                _dailyBox = CsvImporter.Parser<BaseDailyBox>(dailyBoxAsset.bytes);
                foreach (BaseDailyBox template in _dailyBox)
                {
                    // Duplicate ids keep the first BaseDailyBox row; the log text carries the
                    // "_bwShop" label.
                    if (!dailyBox_.ContainsKey(template.m_nId))
                        dailyBox_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_bwShop m_nId is error:" + template.m_nId);
                }
            }
            return dailyBox_;
        }
    }

    /// <summary>
    /// Source asset for instance, parsed on first access.
    /// </summary>
    public TextAsset instanceAsset;
    public Dictionary<int, BaseInstanceTemplate> instance_;
    BaseInstanceTemplate[] _instance;
    /// <summary>
    /// Instance rows keyed by m_nId, built on first read from instanceAsset.
    /// </summary>
    public Dictionary<int, BaseInstanceTemplate> instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new Dictionary<int, BaseInstanceTemplate>();
                _instance = CsvImporter.Parser<BaseInstanceTemplate>(instanceAsset.bytes);
                foreach (BaseInstanceTemplate template in _instance)
                {
                    // The first instance row per m_nId is kept.
                    if (!instance_.ContainsKey(template.m_nId))
                        instance_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_instance m_nId is error:" + template.m_nId);
                }
            }
            return instance_;
        }
    }
    //////////////BossBuff/////////////////
    public TextAsset bossBuffAsset;
    /// <summary>
    /// Public backing dictionary for bossBuff, null until first read.
    /// </summary>
    public Dictionary<int, BaseBossBuffTemplate> bossBuff_;
    BaseBossBuffTemplate[] _bossBuff;
    /// <summary>
    /// Boss buff rows keyed by m_nId; a separate table from buff, loaded lazily here instead of in
    /// OpenLoadFile.
    /// </summary>
    public Dictionary<int, BaseBossBuffTemplate> bossBuff
    {
        get
        {
            if (bossBuff_ == null)
            {
                bossBuff_ = new Dictionary<int, BaseBossBuffTemplate>();
                _bossBuff = CsvImporter.Parser<BaseBossBuffTemplate>(bossBuffAsset.bytes);
                foreach (BaseBossBuffTemplate template in _bossBuff)
                {
                    // A repeated boss buff id keeps the first row.
                    if (!bossBuff_.ContainsKey(template.m_nId))
                        bossBuff_.Add(template.m_nId, template);
                    else
                        Debug.LogError("bossBuff m_nId is error:" + template.m_nId);
                }
            }
            return bossBuff_;
        }
    }

    /// <summary>
    /// Source asset for vip, parsed on first access.
    /// </summary>
    public TextAsset vipAsset;
    public Dictionary<int, BaseVipTemplate> vip_;
    BaseVipTemplate[] _vip;
    /// <summary>
    /// Vip rows keyed by m_nId, parsed on first read.
    /// </summary>
    public Dictionary<int, BaseVipTemplate> vip
    {
        get
        {
            if (vip_ == null)
            {
                vip_ = new Dictionary<int, BaseVipTemplate>();
                _vip = CsvImporter.Parser<BaseVipTemplate>(vipAsset.bytes);
                foreach (BaseVipTemplate template in _vip)
                {
                    // Duplicate vip ids are logged; the first row stays.
                    if (!vip_.ContainsKey(template.m_nId))
                        vip_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_vip m_nId is error:" + template.m_nId);
                }
            }
            return vip_;
        }
    }

    /// <summary>
    /// Source asset for functionExplain, parsed on first access.
    /// </summary>
    public TextAsset functionExplainAsset;
    public Dictionary<int, BaseFunctionExplainTemplate> functionExplain_;
    BaseFunctionExplainTemplate[] _functionExplain;
    /// <summary>
    /// Function explanation rows keyed by m_ExplainId, built lazily.
    /// </summary>
    public Dictionary<int, BaseFunctionExplainTemplate> functionExplain
    {
        get
        {
            if (functionExplain_ == null)
            {
                functionExplain_ = new Dictionary<int, BaseFunctionExplainTemplate>();
                _functionExplain = CsvImporter.Parser<BaseFunctionExplainTemplate>(functionExplainAsset.bytes);
                foreach (BaseFunctionExplainTemplate template in _functionExplain)
                {
                    // Keyed on m_ExplainId; a repeated value keeps the first row.
                    if (!functionExplain_.ContainsKey(template.m_ExplainId))
                        functionExplain_.Add(template.m_ExplainId, template);
                    else
                        Debug.LogError("_functionExplain m_ExplainId is error:" + template.m_ExplainId);
                }
            }
            return functionExplain_;
        }
    }

    /// <summary>
    /// Source asset for the secret property; the field name and the property name differ.
    /// </summary>
    public TextAsset chuanwenAsset;
    public Dictionary<int, BaseSecretTemplate> secret_;
    BaseSecretTemplate[] _secret;
    /// <summary>
    /// Rows from chuanwenAsset keyed by m_nId, parsed as BaseSecretTemplate on first read.
    /// </summary>
    public Dictionary<int, BaseSecretTemplate> secret
    {
        get
        {
            if (secret_ == null)
            {
                secret_ = new Dictionary<int, BaseSecretTemplate>();
                _secret = CsvImporter.Parser<BaseSecretTemplate>(chuanwenAsset.bytes);
                foreach (BaseSecretTemplate template in _secret)
                {
                    // The first secret row per m_nId is stored.
                    if (!secret_.ContainsKey(template.m_nId))
                        secret_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_secret m_nId is error:" + template.m_nId);
                }
            }
            return secret_;
        }
    }

    /// <summary>
    /// Source asset for christmas, parsed on first access.
    /// </summary>
    public TextAsset christmasAsset;
    public Dictionary<int, BaseChirstmasTemplate> christmas_;
    BaseChirstmasTemplate[] _christmas;
    /// <summary>
    /// Rows keyed by m_functionId, so each function id maps to one BaseChirstmasTemplate row.
    /// </summary>
    public Dictionary<int, BaseChirstmasTemplate> christmas
    {
        get
        {
            if (christmas_ == null)
            {
                christmas_ = new Dictionary<int, BaseChirstmasTemplate>();
                _christmas = CsvImporter.Parser<BaseChirstmasTemplate>(christmasAsset.bytes);
                foreach (BaseChirstmasTemplate template in _christmas)
                {
                    // A repeated m_functionId keeps the first row; the log label says m_ExplainId
                    // but prints m_functionId.
                    if (!christmas_.ContainsKey(template.m_functionId))
                        christmas_.Add(template.m_functionId, template);
                    else
                        Debug.LogError("_christmas m_ExplainId is error:" + template.m_functionId);
                }
            }
            return christmas_;
        }
    }

    /// <summary>
    /// 门派
    /// </summary>
    public TextAsset schoolBuildingAsset;
    /// <summary>
    /// Public backing list for schoolBuildingList, null until first read.
    /// </summary>
    public List<BaseSchoolBuildingTemplate> schoolBuildingList_;
    BaseSchoolBuildingTemplate[] _schoolBuilding;
    /// <summary>
    /// School building rows as a list rather than a dictionary, because a row is identified by the
    /// pair of m_buildingid and m_lv; rows keep file order, minus duplicates.
    /// </summary>
    public List<BaseSchoolBuildingTemplate> schoolBuildingList
    {
        get
        {
            if (schoolBuildingList_ == null)
            {
                schoolBuildingList_ = new List<BaseSchoolBuildingTemplate>();
                // All rows are parsed up front; the loop below drops pairs already seen.
                _schoolBuilding = CsvImporter.Parser<BaseSchoolBuildingTemplate>(schoolBuildingAsset.bytes);
                BaseSchoolBuildingTemplate baseSchoolBuildingTemplate = null;
                foreach (var template in _schoolBuilding)
                {
                    // Scans the list built so far for the same building and level, which costs one
                    // pass per row. Example: rows (building 1, lv 1), (1, 2), (1, 1) keep the
                    // first two and log the third.
                    baseSchoolBuildingTemplate = schoolBuildingList_.Find(item => { return item.m_lv == template.m_lv && item.m_buildingid == template.m_buildingid; });
                    // Only a new building and level pair is appended; a repeat is logged by its
                    // m_number.
                    if (baseSchoolBuildingTemplate == null)
                        schoolBuildingList_.Add(template);
                    else
                        Debug.LogError("_schoolBuilding m_buildingid is error:" + template.m_number);
                }
            }
            return schoolBuildingList_;
        }
    }
    /// <summary>
    /// 服饰
    /// </summary>
    public TextAsset clothesAsset;
    /// <summary>
    /// Public backing dictionary for clothes, null until first read.
    /// </summary>
    public Dictionary<int, BaseClothesTemplate> clothes_;
    BaseClothesTemplate[] _clothes;
    /// <summary>
    /// Clothes rows keyed by m_id, parsed from clothesAsset on first read.
    /// </summary>
    public Dictionary<int, BaseClothesTemplate> clothes
    {
        get
        {
            if (clothes_ == null)
            {
                clothes_ = new Dictionary<int, BaseClothesTemplate>();
                _clothes = CsvImporter.Parser<BaseClothesTemplate>(clothesAsset.bytes);
                foreach (BaseClothesTemplate template in _clothes)
                {
                    // The first clothes row per m_id wins; the log text reuses the "_christmas"
                    // label.
                    if (!clothes_.ContainsKey(template.m_id))
                        clothes_.Add(template.m_id, template);
                    else
                        Debug.LogError("_christmas m_ExplainId is error:" + template.m_id);
                }
            }
            return clothes_;
        }
    }

    /// <summary>
    /// Source asset for schoolSkill, parsed on first access.
    /// </summary>
    public TextAsset schoolSkillAsset;
    public Dictionary<int, BaseGuildSkillTemplate> schoolSkill_;
    BaseGuildSkillTemplate[] _schoolSkill;
    /// <summary>
    /// School skill rows keyed by m_nId, parsed as BaseGuildSkillTemplate.
    /// </summary>
    public Dictionary<int, BaseGuildSkillTemplate> schoolSkill
    {
        get
        {
            if (schoolSkill_ == null)
            {
                schoolSkill_ = new Dictionary<int, BaseGuildSkillTemplate>();
                _schoolSkill = CsvImporter.Parser<BaseGuildSkillTemplate>(schoolSkillAsset.bytes);
                foreach (BaseGuildSkillTemplate template in _schoolSkill)
                {
                    // A repeated m_nId keeps the first school skill row.
                    if (!schoolSkill_.ContainsKey(template.m_nId))
                        schoolSkill_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_schoolSkill m_nId is error:" + template.m_nId);
                }
            }
            return schoolSkill_;
        }
    }

    /// <summary>
    /// Source asset for schoolShop, parsed on first access.
    /// </summary>
    public TextAsset schoolShopAsset;
    public Dictionary<int, BaseSchoolShopTemplate> schoolShop_;
    BaseSchoolShopTemplate[] _schoolShop;
    /// <summary>
    /// School shop rows keyed by m_id, built on first read.
    /// </summary>
    public Dictionary<int, BaseSchoolShopTemplate> schoolShop
    {
        get
        {
            if (schoolShop_ == null)
            {
                schoolShop_ = new Dictionary<int, BaseSchoolShopTemplate>();
                _schoolShop = CsvImporter.Parser<BaseSchoolShopTemplate>(schoolShopAsset.bytes);
                foreach (BaseSchoolShopTemplate template in _schoolShop)
                {
                    // Keyed on m_id; duplicates after the first are logged.
                    if (!schoolShop_.ContainsKey(template.m_id))
                        schoolShop_.Add(template.m_id, template);
                    else
                        Debug.LogError("_schoolShop m_ExplainId is error:" + template.m_id);
                }
            }
            return schoolShop_;
        }
    }

    /// <summary>
    /// Source asset for schoolActivity, parsed on first access.
    /// </summary>
    public TextAsset schoolActivityAsset;
    public Dictionary<int, BaseSchoolActivityTemplate> schoolActivity_;
    BaseSchoolActivityTemplate[] _schoolActivity;
    /// <summary>
    /// School activity rows keyed by m_id, parsed lazily.
    /// </summary>
    public Dictionary<int, BaseSchoolActivityTemplate> schoolActivity
    {
        get
        {
            if (schoolActivity_ == null)
            {
                schoolActivity_ = new Dictionary<int, BaseSchoolActivityTemplate>();
                _schoolActivity = CsvImporter.Parser<BaseSchoolActivityTemplate>(schoolActivityAsset.bytes);
                foreach (BaseSchoolActivityTemplate template in _schoolActivity)
                {
                    // The first activity row per m_id is stored.
                    if (!schoolActivity_.ContainsKey(template.m_id))
                        schoolActivity_.Add(template.m_id, template);
                    else
                        Debug.LogError("_schoolActivity m_ExplainId is error:" + template.m_id);
                }
            }
            return schoolActivity_;
        }
    }

    /// <summary>
    /// Source asset for mpgz, parsed on first access.
    /// </summary>
    public TextAsset mpgzAsset;
    public Dictionary<int, BaseMPGZTemplate> mpgz_;
    BaseMPGZTemplate[] _mpgz;
    /// <summary>
    /// Rows of BaseMPGZTemplate keyed by m_nId, loaded on first read.
    /// </summary>
    public Dictionary<int, BaseMPGZTemplate> mpgz
    {
        get
        {
            if (mpgz_ == null)
            {
                mpgz_ = new Dictionary<int, BaseMPGZTemplate>();
                _mpgz = CsvImporter.Parser<BaseMPGZTemplate>(mpgzAsset.bytes);
                foreach (BaseMPGZTemplate template in _mpgz)
                {
                    // A repeated m_nId keeps the first row.
                    if (!mpgz_.ContainsKey(template.m_nId))
                        mpgz_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_mpgz m_nId is error:" + template.m_nId);
                }
            }
            return mpgz_;
        }
    }

    /// <summary>
    /// Source asset for prohyesy, parsed on first access.
    /// </summary>
    public TextAsset prohyesyAsset;
    public Dictionary<int, BaseProhyesyTemplate> prohyesy_;
    BaseProhyesyTemplate[] _prohyesy;
    /// <summary>
    /// Rows of BaseProhyesyTemplate keyed by m_nId, built lazily.
    /// </summary>
    public Dictionary<int, BaseProhyesyTemplate> prohyesy
    {
        get
        {
            if (prohyesy_ == null)
            {
                prohyesy_ = new Dictionary<int, BaseProhyesyTemplate>();
                _prohyesy = CsvImporter.Parser<BaseProhyesyTemplate>(prohyesyAsset.bytes);
                foreach (BaseProhyesyTemplate template in _prohyesy)
                {
                    // Duplicate ids keep the first prohyesy row.
                    if (!prohyesy_.ContainsKey(template.m_nId))
                        prohyesy_.Add(template.m_nId, template);
                    else
                        Debug.LogError("prohyesy m_nId is error:" + template.m_nId);
                }
            }
            return prohyesy_;
        }
    }

    /// <summary>
    /// Source asset for jzs, parsed on first access.
    /// </summary>
    public TextAsset jzsAsset;
    public Dictionary<int, BaseJzsTemplate> jzs_;
    BaseJzsTemplate[] _jzs;
    /// <summary>
    /// Rows of BaseJzsTemplate keyed by m_nId, parsed on first read.
    /// </summary>
    public Dictionary<int, BaseJzsTemplate> jzs
    {
        get
        {
            if (jzs_ == null)
            {
                jzs_ = new Dictionary<int, BaseJzsTemplate>();
                _jzs = CsvImporter.Parser<BaseJzsTemplate>(jzsAsset.bytes);
                foreach (BaseJzsTemplate template in _jzs)
                {
                    // The first jzs row per m_nId is kept.
                    if (!jzs_.ContainsKey(template.m_nId))
                        jzs_.Add(template.m_nId, template);
                    else
                        Debug.LogError("jzs m_nId is error:" + template.m_nId);
                }
            }
            return jzs_;
        }
    }

    /// <summary>
    /// Source asset for yxk, parsed on first access.
    /// </summary>
    public TextAsset yxkAsset;
    public Dictionary<int, BaseYxkTemplate> yxk_;
    BaseYxkTemplate[] _yxk;
    /// <summary>
    /// Rows of BaseYxkTemplate keyed by m_nId, loaded lazily; its duplicate log reuses the "jzs"
    /// label.
    /// </summary>
    public Dictionary<int, BaseYxkTemplate> yxk
    {
        get
        {
            if (yxk_ == null)
            {
                yxk_ = new Dictionary<int, BaseYxkTemplate>();
                _yxk = CsvImporter.Parser<BaseYxkTemplate>(yxkAsset.bytes);
                foreach (BaseYxkTemplate template in _yxk)
                {
                    // A repeated m_nId keeps the first yxk row.
                    if (!yxk_.ContainsKey(template.m_nId))
                        yxk_.Add(template.m_nId, template);
                    else
                        Debug.LogError("jzs m_nId is error:" + template.m_nId);
                }
            }
            return yxk_;
        }
    }

    /// <summary>
    /// Source asset for equitation, parsed on first access.
    /// </summary>
    public TextAsset equitationAsset;
    public Dictionary<int, BaseEquitationTemplate> equitation_;
    /// <summary>
    /// Public raw array of equitation rows in file order, null until the equitation getter has run;
    /// it keeps rows whose duplicate ids were left out of the dictionary.
    /// </summary>
    public BaseEquitationTemplate[] _equitation;
    /// <summary>
    /// Equitation rows keyed by m_nId; reading this also fills _equitation.
    /// </summary>
    public Dictionary<int, BaseEquitationTemplate> equitation
    {
        get
        {
            if (equitation_ == null)
            {
                equitation_ = new Dictionary<int, BaseEquitationTemplate>();
                _equitation = CsvImporter.Parser<BaseEquitationTemplate>(equitationAsset.bytes);
                foreach (BaseEquitationTemplate template in _equitation)
                {
                    // For a repeated m_nId only the first row enters the dictionary.
                    if (!equitation_.ContainsKey(template.m_nId))
                        equitation_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_equitation m_ExplainId is error:" + template.m_nId);
                }
            }
            return equitation_;
        }
    }

    /// <summary>
    /// Source asset for horse, parsed on first access.
    /// </summary>
    public TextAsset horseAsset;
    public Dictionary<int, BaseHorseTemplate> horse_;
    /// <summary>
    /// Public raw array of horse rows, filled only by the horse getter.
    /// </summary>
    public BaseHorseTemplate[] _horse;
    /// <summary>
    /// Horse rows keyed by m_nId, built on first read; _horse is set as a side effect.
    /// </summary>
    public Dictionary<int, BaseHorseTemplate> horse
    {
        get
        {
            if (horse_ == null)
            {
                horse_ = new Dictionary<int, BaseHorseTemplate>();
                _horse = CsvImporter.Parser<BaseHorseTemplate>(horseAsset.bytes);
                foreach (BaseHorseTemplate template in _horse)
                {
                    // Duplicate horse ids keep the first row.
                    if (!horse_.ContainsKey(template.m_nId))
                        horse_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_horse m_ExplainId is error:" + template.m_nId);
                }
            }
            return horse_;
        }
    }

    /// <summary>
    /// Source asset for soma, parsed on first access.
    /// </summary>
    public TextAsset somaAsset;
    public Dictionary<int, BaseSomaTemplate> soma_;
    /// <summary>
    /// Public raw array of soma rows, null until the soma getter has run.
    /// </summary>
    public BaseSomaTemplate[] _soma;
    /// <summary>
    /// Soma rows keyed by m_nSomalv rather than an id column, so each m_nSomalv value maps to one
    /// row.
    /// </summary>
    public Dictionary<int, BaseSomaTemplate> soma
    {
        get
        {
            if (soma_ == null)
            {
                soma_ = new Dictionary<int, BaseSomaTemplate>();
                _soma = CsvImporter.Parser<BaseSomaTemplate>(somaAsset.bytes);
                foreach (BaseSomaTemplate template in _soma)
                {
                    // Two rows with the same m_nSomalv keep the first.
                    if (!soma_.ContainsKey(template.m_nSomalv))
                        soma_.Add(template.m_nSomalv, template);
                    else
                        Debug.LogError("_soma m_ExplainId is error:" + template.m_nSomalv);
                }
            }
            return soma_;
        }
    }

    /// <summary>
    /// Source asset for dayToDay, parsed on first access.
    /// </summary>
    public TextAsset dayToDayAsset;
    public Dictionary<int, BaseTaskDailyTemplate> dayToDay_;
    /// <summary>
    /// Public raw array of daily task rows, filled by the dayToDay getter.
    /// </summary>
    public BaseTaskDailyTemplate[] _dayToDay;
    /// <summary>
    /// Daily task rows keyed by m_nId, parsed as BaseTaskDailyTemplate on first read.
    /// </summary>
    public Dictionary<int, BaseTaskDailyTemplate> dayToDay
    {
        get
        {
            if (dayToDay_ == null)
            {
                dayToDay_ = new Dictionary<int, BaseTaskDailyTemplate>();
                _dayToDay = CsvImporter.Parser<BaseTaskDailyTemplate>(dayToDayAsset.bytes);
                foreach (BaseTaskDailyTemplate template in _dayToDay)
                {
                    // A repeated m_nId keeps the first daily task row.
                    if (!dayToDay_.ContainsKey(template.m_nId))
                        dayToDay_.Add(template.m_nId, template);
                    else
                        Debug.LogError("_taskDaily m_ExplainId is error:" + template.m_nId);
                }
            }
            return dayToDay_;
        }
    }

    #region "分享有礼"

    /// <summary>
    /// 分享有礼部分
    /// </summary>
    public TextAsset shareEveryDayAsset;
    /// <summary>
    /// Private backing dictionary for shareEveryDay, filled only by its getter.
    /// </summary>
    private Dictionary<int, ShareItemInit.ShareEveryDayTemplate> shareEveryDay_;
    private ShareItemInit.ShareEveryDayTemplate[] _shareEveryDay;
    /// <summary>
    /// Share rows keyed by id; on the first read each row's rewardString is unpacked into a Reward
    /// array of item id and count pairs.
    /// </summary>
    public Dictionary<int, ShareItemInit.ShareEveryDayTemplate> shareEveryDay
    {
        get
        {
            if (shareEveryDay_ == null)
            {
                shareEveryDay_ = new Dictionary<int, ShareItemInit.ShareEveryDayTemplate>();
                _shareEveryDay = CsvImporter.Parser<ShareItemInit.ShareEveryDayTemplate>(shareEveryDayAsset.bytes);

                foreach (ShareItemInit.ShareEveryDayTemplate template in _shareEveryDay)
                {
                    // Brackets and braces are removed everywhere, so "{1001，2}，{1002，3}" becomes
                    // "1001，2，1002，3" and pairs are formed purely by position.
                    string temp = template.rewardString;

                    temp = temp.Replace("[", string.Empty);
                    temp = temp.Replace("]", string.Empty);
                    temp = temp.Replace("{", string.Empty);
                    temp = temp.Replace("}", string.Empty);

                    // The separator is the full-width comma '，'; an ASCII comma leaves two numbers
                    // in one piece.
                    string[] reString = temp.Split('，');
                    // Integer division: 4 pieces give 2 rewards.
                    int rewardCount = reString.Length / 2;

                    // Needs an even count of at least two. An empty rewardString splits into one
                    // empty piece and fails here, as does "1001，2，1002"; the getter then logs and
                    // returns null for this read.
                    if (reString.Length % 2 != 0 || reString.Length < 2)
                    {
                        Debug.LogError("分享有礼配置表奖励信息个数不正确！");
                        return null;
                    }

                    // Sized from the pair count, so reward[i] lines up with pieces 2i and 2i+1.
                    template.reward = new ShareItemInit.Reward[rewardCount];

                    // Example with "1001，2，1002，3": i=0 gives id 1001 and count 2, i=1 gives id
                    // 1002 and count 3.
                    for (int i = 0; i < rewardCount; i++)
                    {
                        try
                        {
                            // The Reward object is created before parsing, so after a failed Parse
                            // reward[i] still exists with only the fields assigned before the
                            // exception.
                            template.reward[i] = new ShareItemInit.Reward();
                            template.reward[i].itemId = Int32.Parse(reString[i * 2]);
                            template.reward[i].itemCount = Int32.Parse(reString[i * 2 + 1]);
                        }
                        catch (Exception e)
                        {
                            Debug.LogError("处理分享有礼奖励物品配置表时发生错误： " + e.ToString());
                        }
                    }

                    // Keyed by id; the first row for a repeated id is kept.
                    if (!shareEveryDay_.ContainsKey(template.id))
                        shareEveryDay_.Add(template.id, template);
                    else
                        Debug.LogError("shareEveryDayAsset id is error:" + template.id);
                }
            }
            return shareEveryDay_;
        }
    }
    

    /// <summary>
    /// 一呼百应部分：包括相关奖励
    /// </summary>
    public TextAsset inviteRewardAsset;
    /// <summary>
    /// Private backing dictionary for inviteReward, filled only by its getter.
    /// </summary>
    private Dictionary<int, ShareItemInit.InviteRewardTemplate> inviteReward_;
    private ShareItemInit.InviteRewardTemplate[] _inviteReward;
    /// <summary>
    /// Invite reward rows keyed by id, with rewardString unpacked into item id and count pairs on
    /// the first read, as in shareEveryDay.
    /// </summary>
    public Dictionary<int, ShareItemInit.InviteRewardTemplate> inviteReward
    {
        get
        {
            if (inviteReward_ == null)
            {
                inviteReward_ = new Dictionary<int, ShareItemInit.InviteRewardTemplate>();
                _inviteReward = CsvImporter.Parser<ShareItemInit.InviteRewardTemplate>(inviteRewardAsset.bytes);

                foreach (ShareItemInit.InviteRewardTemplate template in _inviteReward)
                {
                    // Example: "[{2001，1}，{2002，5}]" is reduced to "2001，1，2002，5" by the removals
                    // below.
                    string temp = template.rewardString;

                    temp = temp.Replace("[", string.Empty);
                    temp = temp.Replace("]", string.Empty);
                    temp = temp.Replace("{", string.Empty);
                    temp = temp.Replace("}", string.Empty);

                    // Split on the full-width comma '，'; the ASCII comma is not a separator here.
                    string[] reString = temp.Split('，');
                    int rewardCount = reString.Length / 2;

                    // An odd count or fewer than two pieces stops the whole load for this read:
                    // the error is logged and null is returned.
                    if (reString.Length % 2 != 0 || reString.Length < 2)
                    {
                        Debug.LogError("一呼百应配置表奖励信息个数不正确！");
                        return null;
                    }

                    // One Reward slot per pair; for four pieces, two slots.
                    template.reward = new ShareItemInit.Reward[rewardCount];

                    for (int i = 0; i < rewardCount; i++)
                    {
                        try
                        {
                            template.reward[i] = new ShareItemInit.Reward();
                            // Even positions hold the item id and odd positions the count.
                            template.reward[i].itemId = Int32.Parse(reString[i * 2]);
                            template.reward[i].itemCount = Int32.Parse(reString[i * 2 + 1]);
                        }
                        catch (Exception e)
                        {
                            // A parse failure is logged and the loop goes on to the next pair; the
                            // row is still stored below.
                            Debug.LogError("处理一呼百应邀请奖励物品配置表时发生错误： " + e.ToString());
                        }
                    }

                    // The first row per id wins; later ones are logged.
                    if (!inviteReward_.ContainsKey(template.id))
                        inviteReward_.Add(template.id, template);
                    else
                        Debug.LogError("inviteRewardAsset id is error:" + template.id);
                }
            }
            return inviteReward_;
        }
    }

    #endregion

    #region "开服七天"

    /// <summary>
    /// 开服七天排行部分
    /// </summary>
    public TextAsset rankingRewardAsset;
    /// <summary>
    /// Private backing dictionary for rankingReward, filled only by its getter.
    /// </summary>
    private Dictionary<int, BaseLakeName> rankingReward_;
    private BaseLakeName[] _rankingReward;
    /// <summary>
    /// Ranking reward rows keyed by m_nId. On the first read, m_strGetG becomes firstReward and
    /// all_strGetG becomes the allReward array before the row is stored.
    /// </summary>
    public Dictionary<int, BaseLakeName> rankingReward
    {
        get
        {
            if (rankingReward_ == null)
            {
                rankingReward_ = new Dictionary<int, BaseLakeName>();
                _rankingReward = CsvImporter.Parser<BaseLakeName>(rankingRewardAsset.bytes);

                foreach (BaseLakeName template in _rankingReward)
                {
                    // The same bracket removal and full-width comma split as the other reward
                    // strings, applied to m_strGetG.
                    string tem2 = template.m_strGetG;
                    tem2 = tem2.Replace("[", string.Empty);
                    tem2 = tem2.Replace("]", string.Empty);
                    tem2 = tem2.Replace("{", string.Empty);
                    tem2 = tem2.Replace("}", string.Empty);
                    string[] reString1 = tem2.Split('，');
                    template.firstReward = new ShareItemInit.Reward();
                    // Uses only the first two pieces as id and count; pieces after them are
                    // ignored. This parse sits outside any try block, so a missing or non-numeric
                    // piece raises an exception out of the getter.
                    template.firstReward.itemId = Int32.Parse(reString1[0]);
                    template.firstReward.itemCount = Int32.Parse(reString1[1]);

                    string temp = template.all_strGetG;

                    temp = temp.Replace("[", string.Empty);
                    temp = temp.Replace("]", string.Empty);
                    temp = temp.Replace("{", string.Empty);
                    temp = temp.Replace("}", string.Empty);

                    string[] reString = temp.Split('，');
                    // all_strGetG is read in groups of three, and only the first two values of
                    // each group become item id and count. Example: "1001，2，0，1002，1，0" gives 6
                    // pieces and two rewards, (1001, 2) and (1002, 1).
                    int rewardCount = reString.Length / 3;

                    // The piece count must be a positive multiple of three; otherwise the getter
                    // logs and returns null for this read.
                    if (reString.Length % 3 != 0 || reString.Length < 3)
                    {
                        Debug.LogError("开服七天排行奖励配置表信息个数不正确！");
                        return null;
                    }

                    template.allReward = new ShareItemInit.Reward[rewardCount];

                    for (int i = 0; i < rewardCount; i++)
                    {
                        try
                        {
                            template.allReward[i] = new ShareItemInit.Reward();
                            // Group i starts at piece 3i: id at 3i, count at 3i+1, and 3i+2 is not
                            // read.
                            template.allReward[i].itemId = Int32.Parse(reString[i * 3]);
                            template.allReward[i].itemCount = Int32.Parse(reString[i * 3 + 1]);
                        }
                        catch (Exception e)
                        {
                            Debug.LogError("处理开服七天排行奖励配置表时发生错误： " + e.ToString());
                        }
                    }

                    // Keyed by m_nId; the duplicate log reuses the "inviteRewardAsset" label.
                    if (!rankingReward_.ContainsKey(template.m_nId))
                        rankingReward_.Add(template.m_nId, template);
                    else
                        Debug.LogError("inviteRewardAsset id is error:" + template.m_nId);
                }
            }
            return rankingReward_;
        }
    }

    #endregion


    #region"签到登录"

    /// <summary>
    /// 签到登录
    /// </summary>
    public TextAsset dailySignAsset;
    /// <summary>
    /// Private backing dictionary for dailySign, filled only by its getter.
    /// </summary>
    private Dictionary<int, DailySign.DailySignTemplate> dailySign_;
    private DailySign.DailySignTemplate[] _dailySign;
    /// <summary>
    /// Sign-in rows keyed by dayNum, with rewardString unpacked into DailySign.Reward pairs on the
    /// first read.
    /// </summary>
    public Dictionary<int, DailySign.DailySignTemplate> dailySign
    {
        get
        {
            if (dailySign_ == null)
            {
                dailySign_ = new Dictionary<int, DailySign.DailySignTemplate>();
                _dailySign = CsvImporter.Parser<DailySign.DailySignTemplate>(dailySignAsset.bytes);

                foreach (DailySign.DailySignTemplate template in _dailySign)
                {
                    // Example: "{3001，10}" becomes "3001，10" after the removals below, giving one
                    // reward of item 3001 with count 10.
                    string temp = template.rewardString;

                    temp = temp.Replace("[", string.Empty);
                    temp = temp.Replace("]", string.Empty);
                    temp = temp.Replace("{", string.Empty);
                    temp = temp.Replace("}", string.Empty);

                    // Pieces are separated by the full-width comma '，'.
                    string[] reString = temp.Split('，');
                    int rewardCount = reString.Length / 2;

                    // Requires an even number of pieces, at least two, or the getter logs and
                    // returns null for this read.
                    if (reString.Length % 2 != 0 || reString.Length < 2)
                    {
                        Debug.LogError("签到登录奖励信息个数不正确！");
                        return null;
                    }

                    // Uses DailySign.Reward rather than ShareItemInit.Reward, sized to the pair
                    // count.
                    template.reward = new DailySign.Reward[rewardCount];

                    for (int i = 0; i < rewardCount; i++)
                    {
                        try
                        {
                            template.reward[i] = new DailySign.Reward();
                            // Piece 2i is the item id and piece 2i+1 the count.
                            template.reward[i].itemId = Int32.Parse(reString[i * 2]);
                            template.reward[i].itemCount = Int32.Parse(reString[i * 2 + 1]);
                        }
                        catch (Exception e)
                        {
                            Debug.LogError("处理签到登录配置表时发生错误： " + e.ToString());
                        }
                    }

                    // Keyed by dayNum, so each day number maps to one row; a repeated day keeps
                    // the first.
                    if (!dailySign_.ContainsKey(template.dayNum))
                        dailySign_.Add(template.dayNum, template);
                    else
                        Debug.LogError("dailySignAsset id is error:" + template.dayNum);
                }
            }
            return dailySign_;
        }
    }
    #endregion

    /// <summary>
    /// Unity calls Awake once when this component's object is loaded, before any Start, so monster,
    /// buff and partner are ready by the time other components start; the lazy tables are untouched
    /// here.
    /// </summary>
    void Awake()
    {
        OpenLoadFile();
    }

    /// <summary>
    /// Builds the monster, buff and partner tables through LoadFileFactory: for each one it gets a
    /// loader by table name and asset bytes, runs LoadConfigurationFile, then casts the loader to
    /// its concrete type to read the dictionary. Calling it again replaces all three with freshly
    /// loaded dictionaries.
    /// </summary>
    public void OpenLoadFile()
    {
        // One factory serves all three tables.
        Assets.Script.Lib.LoadFile.LoadFileFactory fact = new Assets.Script.Lib.LoadFile.LoadFileFactory();
        // The name string selects the loader; the cast two lines down assumes that "monster"
        // yields a LoadMonster, and a different type would throw InvalidCastException.
        Assets.Script.Lib.LoadFile.LoadFile load = fact.GetLoadFile("monster", monsterAsset.bytes);
        // The load step runs before the dictionary is read, and the same load-then-read order is
        // used for buff and partner below.
        load.LoadConfigurationFile();
        monster = ((Assets.Script.Lib.LoadFile.LoadMonster)load).getMonsterDic();

        // Same steps for buff: the "buff" name, then a cast to LoadBuff.
        Assets.Script.Lib.LoadFile.LoadFile loadBuff = fact.GetLoadFile("buff", buffAsset.bytes);
        loadBuff.LoadConfigurationFile();
        buff = ((Assets.Script.Lib.LoadFile.LoadBuff)loadBuff).getBuffDic();

        // Same steps for partner: the "partner" name, then a cast to LoadPartner; partner is
        // assigned last.
        Assets.Script.Lib.LoadFile.LoadFile loadPartner = fact.GetLoadFile("partner", partnerAsset.bytes);
        loadPartner.LoadConfigurationFile();
        partner = ((Assets.Script.Lib.LoadFile.LoadPartner)loadPartner).getPartnerDic();
    }
}
