/*
 * Converts text between plain form and an escaped form, and replaces UILabel contents with
 * localized strings from the PrefabText table. GetChangeContentFromNormalText escapes line breaks,
 * tabs, commas and vertical bars into #x# tokens and wraps the result in #| and |#;
 * GetNormalContentFromChangeText reverses this. A label whose text is #|<int>|# is treated as a
 * table key: GetTextFromLocalTexts looks the key up and returns the translated value, which is
 * then unescaped. ProcessPrebTextChange loads the table if needed and applies this to every
 * UILabel under a GameObject. GetParentsPathFromGameObject builds a slash-separated hierarchy
 * path.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

public class PrebTxtChangeCtrl
{
    private const string STR_CHANGE_CHAR_R = "#r#";
    private const string STR_CHANGE_CHAR_N = "#n#";
    private const string STR_CHANGE_CHAR_T = "#t#";
    private const string STR_CHANGE_CHAR_COMMA = "#?#";
    private const string STR_CHANGE_CHAR_VERTICAL = "#!#";

    /// <summary>
    /// Markers that wrap both escaped text and numeric keys; TryIndexFromSignContent relies on each
    /// being two characters long.
    /// </summary>
    private const string STR_SIGN_INDEX_FIRST = "#|";
    private const string STR_SIGN_INDEX_LAST = "|#";

    /// <summary>
    /// Position and character of one line break found in a label's text by ProcessLabelChangeText.
    /// </summary>
    private struct ChangeChar
    {
        public int m_iKey;
        public char m_cChar;
        public ChangeChar(int iKey,char cChar)
        {
            m_iKey = iKey;
            m_cChar = cChar;
        }
    }

    /// <summary>
    /// Shared scratch list, cleared at the start of every ProcessLabelChangeText call.
    /// </summary>
    static List<ChangeChar> s_listChangeChars = new List<ChangeChar>();

    /// <summary>
    /// Example: "a,b" followed by a newline becomes "#|a#?#b#n#|#". Because '|' is itself escaped
    /// to "#!#", the escaped body never contains "|#", so the first "|#" after the opening marker
    /// is always the closing one.
    /// </summary>
    public static string GetChangeContentFromNormalText(string strContent)
    {
        string strNewContent = string.Empty;
        for (int i = 0; i < strContent.Length; i++)
        {
            char cInChar = strContent[i];
            switch(cInChar)
            {
                case '\n':
                    strNewContent += STR_CHANGE_CHAR_N;
                    break;

                case '\r':
                    strNewContent += STR_CHANGE_CHAR_R;
                    break;

                case '\t':
                    strNewContent += STR_CHANGE_CHAR_T;
                    break;

                case ',':
                    strNewContent += STR_CHANGE_CHAR_COMMA;
                    break;

                case '|':
                    strNewContent += STR_CHANGE_CHAR_VERTICAL;
                    break;

                default:
                    strNewContent += cInChar;
                    break;
            }
        }

        strNewContent = STR_SIGN_INDEX_FIRST + strNewContent + STR_SIGN_INDEX_LAST;

        return strNewContent;
    }

    /// <summary>
    /// Either marker is stripped only if present, so text without markers still has its tokens
    /// replaced. Example: "#|a#?#b|#" loses two characters at each end, leaving "a#?#b", which
    /// becomes "a,b".
    /// </summary>
    public static string GetNormalContentFromChangeText(string strContent)
    {
        string strNewContent = strContent;
        if(strNewContent.StartsWith(STR_SIGN_INDEX_FIRST))
        {
            strNewContent = strNewContent.Substring(2, strNewContent.Length - 2);
        }

        if(strNewContent.EndsWith(STR_SIGN_INDEX_LAST))
        {
            strNewContent = strNewContent.Substring(0, strNewContent.Length - 2);
        }

        if(strNewContent.Contains(STR_CHANGE_CHAR_N))
        {
            strNewContent = strNewContent.Replace(STR_CHANGE_CHAR_N, "\n");
        }

        if (strNewContent.Contains(STR_CHANGE_CHAR_R))
        {
            strNewContent = strNewContent.Replace(STR_CHANGE_CHAR_R, "\r");
        }

        if (strNewContent.Contains(STR_CHANGE_CHAR_T))
        {
            strNewContent = strNewContent.Replace(STR_CHANGE_CHAR_T, "\t");
        }

        if(strNewContent.Contains(STR_CHANGE_CHAR_COMMA))
        {
            strNewContent = strNewContent.Replace(STR_CHANGE_CHAR_COMMA, ",");
        }

        if(strNewContent.Contains(STR_CHANGE_CHAR_VERTICAL))
        {
            strNewContent = strNewContent.Replace(STR_CHANGE_CHAR_VERTICAL, "|");
        }
        return strNewContent;
    }


    /// <summary>
    /// Builds a key marker; 12 gives "#|12|#".
    /// </summary>
    public static string GeSignKeyStr(int iKey)
    {
        return STR_SIGN_INDEX_FIRST + iKey + STR_SIGN_INDEX_LAST;
    }
    /// <summary>
    /// Example "#|12|#": length 6 exceeds 4, the closing marker is found at index 4, and the two
    /// characters from index 2 parse as 12. Text after the closing marker is ignored, an empty key
    /// such as "#||#" fails the index check, and a non-numeric key logs an error; in every failing
    /// case iOutIndex is 0.
    /// </summary>
    public static bool TryIndexFromSignContent(string strNewLine,out int iOutIndex)
    {
        iOutIndex = 0;
        if (strNewLine.StartsWith(STR_SIGN_INDEX_FIRST) && strNewLine.Length > STR_SIGN_INDEX_FIRST.Length + STR_SIGN_INDEX_LAST.Length)
        {
            int iIndexLast = strNewLine.IndexOf(STR_SIGN_INDEX_LAST, STR_SIGN_INDEX_FIRST.Length);
            if (iIndexLast > STR_SIGN_INDEX_FIRST.Length)
            {
                string strKey = strNewLine.Substring(STR_SIGN_INDEX_FIRST.Length, iIndexLast - STR_SIGN_INDEX_FIRST.Length);
                if(int.TryParse(strKey,out iOutIndex))
                {
                    return true;
                }
                else
                {
                    Debuger.LogError("Error TryIndexFromSignContent:strKey(" + strKey + "),strLine(" + strNewLine + ")");
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the input unchanged when it is null, empty or not a numeric key. For a key with no
    /// table row it logs an error and keeps the marker text; for a row with an empty translation it
    /// warns and returns that empty or null value.
    /// </summary>
    public static string GetTextFromLocalTexts(string strLine)
    {
        string strNewLine = strLine;
        if (!string.IsNullOrEmpty(strNewLine))
        {
            int iIndex = 0;
            if (TryIndexFromSignContent(strNewLine, out iIndex))
            {
                PrebTextTableData prebTxtCsv = Table<PrebTextTableData>.me.GetById(iIndex);
                if (prebTxtCsv != null)
                {
                    strNewLine = prebTxtCsv.StrValueTranslate;
                    if(string.IsNullOrEmpty(strNewLine))
                    {
                        Debug.LogWarning("Warning GetTextFromLocalTexts: is null! strLine(" + strLine + "),iKey(" + iIndex + ")");
                    }
                }
                else
                {
                    Debug.LogError("Error GetTextFromLocalTexts:strLine(" + strLine + "),iKey(" + iIndex + ")");
                }
            }
        }

        return strNewLine;
    }

    public static void ProcessPrebTextChange(GameObject objChange)
    {
        // In both the editor and a player, the table is loaded directly from Csv/PrefabText only
        // if it has not been loaded yet.
        if (Application.isEditor)
        {
            if(!Table<PrebTextTableData>.me.hasLoaded)
            {
                Table<PrebTextTableData>.me.LoadDirectly("Csv/PrefabText", true);
            }
        }
        else if (!Table<PrebTextTableData>.me.hasLoaded)
        {
            Table<PrebTextTableData>.me.LoadDirectly("Csv/PrefabText", true);
        }

        if (objChange != null)
        {
            // Passing true includes labels on inactive objects, so hidden parts of the prefab are
            // localized too.
            UILabel[] arrLbls = objChange.GetComponentsInChildren<UILabel>(true);
            if (arrLbls.Length > 0)
            {
                for (int i = 0; i < arrLbls.Length; i++)
                {
                    UILabel labelSel = arrLbls[i];
                    ProcessLabelChangeNewText(labelSel);
                }
            }
        }
    }

    /// <summary>
    /// Translates each line of a label separately. It records the index of every '\n' and '\r',
    /// then for each break translates the text between it and the previous break and appends the
    /// break character itself. Example: "#|1|#", a newline, "#|2|#": the break sits at index 5, the
    /// first segment is Substring(0, 5), and the tail from index 6 is translated after the loop.
    /// Two adjacent breaks give a length difference of 1, so an empty segment is passed and the
    /// output keeps both breaks.
    /// </summary>
    static void ProcessLabelChangeText(UILabel lblSel)
    {
        UnityEngine.Debug.Log("ProcessLabelChangeText:name(" + lblSel.name + ")");
        string strContent = lblSel.text;
        if (!string.IsNullOrEmpty(strContent))
        {
            UnityEngine.Debug.Log("strContent(" + strContent + "),length(" + strContent.Length + ")");

            string strNewContent = string.Empty;
            s_listChangeChars.Clear();
            for (int i = 0; i < strContent.Length; i++)
            {
                char cInChar = strContent[i];
                if(cInChar == '\n' || cInChar == '\r')
                {
                    ChangeChar cChangeNew = new ChangeChar(i, cInChar);
                    s_listChangeChars.Add(cChangeNew);
                }
            }

            int iIndex = 0;
            while(true)
            {
                string strNewLine = string.Empty;
                if (iIndex < s_listChangeChars.Count)
                {
                    ChangeChar cChangeCur = s_listChangeChars[iIndex];
                    if(iIndex == 0)
                    {
                        if(cChangeCur.m_iKey > 0)
                        {
                            strNewLine = strContent.Substring(0, cChangeCur.m_iKey);
                        }
                    }
                    else
                    {
                        ChangeChar cChangeLast = s_listChangeChars[iIndex - 1];
                        int iSubLength = cChangeCur.m_iKey - cChangeLast.m_iKey;
                        if(iSubLength > 1)
                        {
                            strNewLine = strContent.Substring(cChangeLast.m_iKey + 1, iSubLength - 1);
                        }
                    }

                    string strValue = GetTextFromLocalTexts(strNewLine);
                    strNewContent = strNewContent + strValue;
                    //添加换行符
                    strNewContent = strNewContent + cChangeCur.m_cChar;

                    iIndex++;
                }
                else
                {
                    // With no breaks, the whole text is one segment; otherwise this is the tail
                    // after the last break, left empty when the break is the final character.
                    if(s_listChangeChars.Count == 0)
                    {
                        strNewLine = strContent;
                    }
                    else
                    {
                        ChangeChar cChangeLast = s_listChangeChars[iIndex - 1];
                        int iSubLength = strContent.Length - cChangeLast.m_iKey;
                        if(iSubLength > 1)
                        {
                            strNewLine = strContent.Substring(cChangeLast.m_iKey + 1, iSubLength - 1);
                        }
                    }

                    string strValue = GetTextFromLocalTexts(strNewLine);
                    strNewContent = strNewContent + strValue;

                    break;
                }
            }

            UnityEngine.Debug.Log("strNewContent(" + strNewContent + "),length(" + strNewContent.Length + ")");
            lblSel.text = strNewContent;
        }
    }

    /// <summary>
    /// Treats the whole label text as one key, then unescapes whatever comes back. Example: "#|5|#"
    /// maps to row 5, and a value "a#n#b" becomes "a", newline, "b". Text that is not a key still
    /// passes through the unescape step.
    /// </summary>
    static void ProcessLabelChangeNewText(UILabel lblSel)
    {
        string strContent = lblSel.text;
        if(!string.IsNullOrEmpty(strContent))
        {
            string strNewContent = GetTextFromLocalTexts(strContent);
            string strReEngContent = GetNormalContentFromChangeText(strNewContent);
            lblSel.text = strReEngContent;
        }
    }

    /// <summary>
    /// Prepends each ancestor's name to strObjectPath recursively. go.name is used only when the
    /// path starts empty, so a non-empty initial value acts as the suffix. Example: "Btn" under
    /// "Panel" under "Root" becomes "Panel/Btn", then "Root/Panel/Btn", and recursion stops at the
    /// root.
    /// </summary>
    public static void GetParentsPathFromGameObject(GameObject go,ref string strObjectPath)
    {
        if(go == null)
        {
            return;
        }

        if(string.IsNullOrEmpty(strObjectPath))
        {
            strObjectPath = go.name;
        }

        Transform tranParent = go.transform.parent;
        if(tranParent == null)
        {
            return;
        }

        strObjectPath = tranParent.name + "/" + strObjectPath;

        GetParentsPathFromGameObject(tranParent.gameObject, ref strObjectPath);
    }
}
