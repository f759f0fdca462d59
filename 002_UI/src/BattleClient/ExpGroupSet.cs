/*
 * Reads skill script text from Resources under csv/skillexp. Each file is split on '#' into
 * sections keyed by SkillExpGroupUseage, and the result is cached per file name in the
 * ExpGroupSetMgr singleton. ExpGroupSet builds one SkillExpParserGroup per cached section for a
 * given role. Repeated requests for the same file reuse the cached dictionary until Init or
 * RemoveAll empties the cache.
 */
using UnityEngine;
using System.Collections.Generic;
using BattleInterface;

namespace BattleClient
{
    public class ExpGroupSet
    {
        /// <summary>
        /// Keys are the int values of SkillExpGroupUseage; Skill looks groups up by its own index.
        /// </summary>
        public Dictionary<int, SkillExpParserGroup> groups;  //组键值对;

        ClientRole role;                //角色脚本;
        public string m_strScriptName;   //脚本名称;

        public ExpGroupSet(ClientRole roleInput, string filename)      //组: 1 ,2, 3
        {
            role = roleInput;
            groups = new Dictionary<int, SkillExpParserGroup>();
            
            Dictionary<BattleInterface.SkillExpGroupUseage, string> mapSkillGroupContents = ExpGroupSetMgr.me.GetSkillGroupContentList(filename);
            foreach (KeyValuePair<BattleInterface.SkillExpGroupUseage, string> kv in mapSkillGroupContents)
            {//Kv 为脚本标签;
                groups.Add((int)kv.Key, new SkillExpParserGroup(role, kv.Value, (int)kv.Key));
            }
            m_strScriptName = filename;
        }

        /// <summary>
        /// Returns null when the file has no section for the index; Skill uses this to set
        /// bIsExistExp.
        /// </summary>
        public SkillExpParserGroup Get(int index)
        {
            if (groups.ContainsKey(index))
            {
                return groups[index];
            }
            return null;
        }
    }

    public class ExpGroupSetMgr : Singleton<ExpGroupSetMgr>
    {
        //感知 Key -- 脚本文件名
        // item --  存放的数据
        public Dictionary<string, Dictionary<SkillExpGroupUseage, string>> m_mapSkillTextGroupContents = new Dictionary<string, Dictionary<SkillExpGroupUseage, string>>();

        public void Init()
        {
            m_mapSkillTextGroupContents.Clear();
        }


        public void RemoveAll()
        {
            // Inner dictionaries are cleared too, so callers still holding one see it become
            // empty.
            foreach(Dictionary<SkillExpGroupUseage, string> kv in m_mapSkillTextGroupContents.Values)
            {
                kv.Clear();
            }
            m_mapSkillTextGroupContents.Clear();
        }

        public Dictionary<SkillExpGroupUseage, string> GetSkillGroupContentList(string strFileName)  ////加载脚本度文件;
        {
            Dictionary<SkillExpGroupUseage, string> mapSkillContent;
            // A file is read from Resources only on its first request after the cache is cleared.
            if (!m_mapSkillTextGroupContents.TryGetValue(strFileName, out mapSkillContent))
            {
                mapSkillContent = GetSkillGroupContentFromTextFile(strFileName);   //从文本文件中读取对象内容;
                m_mapSkillTextGroupContents.Add(strFileName, mapSkillContent);   //添加脚本文件;
            }
            return mapSkillContent;
        }

        private Dictionary<SkillExpGroupUseage, string> GetSkillGroupContentFromTextFile(string strFileName)  //从文本文件中读取对象内容;
        {
            Dictionary<SkillExpGroupUseage, string> mapSkillContent = new Dictionary<SkillExpGroupUseage, string>();
            TextAsset textAsset = Resources.Load<TextAsset>("csv/skillexp/" + strFileName);   //得到当前objet目录下的文件;
            // If the asset does not exist, Load returns null and reading text throws.
            string strFullContent = textAsset.text;
            var arrContentGroup = strFullContent.Split('#');      //分割以#开头的字段;

            // Starting at 1 skips any text before the first '#'.
            for (int i = 1; i < arrContentGroup.Length; ++i)
            {
                string strLable = arrContentGroup[i];   
                if (strLable.IndexOf('#') != -1)
                {
                    strLable = strLable.Substring(strLable.IndexOf('#'));
                }

                // The label is the section text up to "//". Example: a section "Name//rest" gets
                // the label "Name"; a section without "//" must consist of the label alone.
                if (strLable.IndexOf(@"//") != -1)
                {
                    strLable = strLable.Substring(0, strLable.IndexOf(@"//"));
                }

                // Sections with an empty label, such as one starting with "//", are skipped.
                if (strLable.Length > 0)
                {
                    // Enum.Parse throws when the label is not a member name or number of
                    // SkillExpGroupUseage.
                    SkillExpGroupUseage groupLable = (SkillExpGroupUseage)((int)System.Enum.Parse(typeof(SkillExpGroupUseage), strLable));   //由SkillExpGroupUseage 枚举变量转换为; int型的类型;

                    // The whole section, label included but without its '#', is stored. A repeated
                    // label makes Add throw.
                    mapSkillContent.Add(groupLable, arrContentGroup[i]);
                }
            }
            return mapSkillContent;
        }

        public void ShowSkillGroupContent(string strFileName)
        {
            var mapSkillContent = GetSkillGroupContentList(strFileName);
            Debug.Log("ShowSkillGroupContent:strFileName(" + strFileName + "),mapSkillContent(" + mapSkillContent.Count + ")");

            foreach (KeyValuePair<SkillExpGroupUseage, string> kv in mapSkillContent)
            {
                Debug.Log("Key(" + kv.Key + "),value(" + kv.Value + ")");
            }
        }

        /// <summary>
        /// //得到脚本的内容;
        /// </summary>
        /// <param name="strFileName"></param>
        /// <returns></returns>
        public string GetFileContent(string strFileName)
        {
            string strContent = string.Empty;
            // An empty or null name is logged and yields an empty string.
            if (string.IsNullOrEmpty(strFileName))
            {
                Debuger.LogError("Error ExpGroupSetMgr:strFileName(" + strFileName + ")");
            }
            else
            {
                var mapSkillContent = GetSkillGroupContentList(strFileName);    
                foreach (KeyValuePair<SkillExpGroupUseage, string> kv in mapSkillContent)
                {
                    // Rebuilds text by prefixing each section with '#', in the dictionary's
                    // enumeration order.
                    strContent = strContent + "#" + kv.Value;
                }
            }
            return strContent;
        }

    }
}
