/*
 * Filters chat text and player names against word lists loaded from the filter table. Init builds
 * three character tries, for blocked, allowed and name-only words, then InitLanguage picks the
 * separator characters that searches step over. CheckStringIgnoreBlank tries a match at every
 * position of the text and replaces each blocked word with asterisks. It uses SearchString, which
 * walks the blocked and allowed tries side by side. NameCheck reuses that search and adds the name
 * trie and a character whitelist; Init must run first, since the roots stay null until then.
 */
using UnityEngine;

public class SlangChecker : MonoBehaviour 
{
    /// <summary>
    /// Size of each node's child array; a child is found by indexing the array with the lowercased
    /// UTF-16 code unit.
    /// </summary>
    const int Max_Word_Value = 65535;
    /// <summary>
    /// Trie node: bTerminate marks the end of a stored word, and pNext stays null until some word
    /// continues through this node, which is also how a leaf is recognised.
    /// </summary>
    class WordNode
    {
        public bool bTerminate;
        public WordNode[] pNext;
    }

    /// <summary>
    /// Number of entries in pSkipCharacters that IsSkipCharacter scans; it is set together with the
    /// array in InitLanguage and is 0 before that.
    /// </summary>
    private int iSkipCharacter;
    private ushort[] pSkipCharacters;
    /// <summary>
    /// Characters that stop AddWord and every search; Init fills it with NUL, line feed and
    /// carriage return.
    /// </summary>
    private ushort[] pTerminateChatacter;
	
	
	private WordNode pBlackRoot;
	private WordNode pWhiteRoot;
    private WordNode pNameRoot;
	
    void Awake()
    {
    }

    public void Init()
    {
        cnEvent reqTableEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
        cnEvent.SendEvent(reqTableEvent, new object[]{ TableContainer.TableObject.FilterTable});
        // The table is read from argument 0 right after SendEvent returns, so it must already be
        // loaded when Init runs.
        FilterTableScript tableScript = (FilterTableScript)reqTableEvent[0];

		pTerminateChatacter = new ushort[3] { "\0"[0],"\n"[0],'\r'};

		pBlackRoot = new WordNode();
        pWhiteRoot = new WordNode();
        pNameRoot = new WordNode();

        foreach (FilterElement pData in tableScript.m_pWhiteFilterData)
        {
            if (pData.m_strText.Length > 0)
            {
                // The appended NUL is a terminate character, so AddWord stops there; empty entries
                // are skipped because they would otherwise mark the root itself as a word.
                AddWord(pData.m_strText + "\0", pWhiteRoot);
            }
        }

        foreach (FilterElement pData in tableScript.m_pBlackFilterData)
        {
            if (pData.m_strText.Length > 0)
            {
                AddWord(pData.m_strText + "\0", pBlackRoot);
            }
        }

        foreach (FilterElement pData in tableScript.m_pNameFilterData)
        {
            if (pData.m_strText.Length > 0)
            {
                AddWord(pData.m_strText + "\0", pNameRoot);
            }
        }

        InitLanguage();
    }

    public void InitLanguage()
    {
        // In Korea both '.' and space are skipped, so with "abc" blocked the text "a b.c" matches
        // across five characters; elsewhere only '.' is skipped.
        if (localized.local == eLocal.KOREA)
        {
            iSkipCharacter = 2;
            pSkipCharacters = new ushort[2];
            pSkipCharacters[0] = "."[0];
            pSkipCharacters[1] = " "[0];
        }
        else
        {
            iSkipCharacter = 1;
            pSkipCharacters = new ushort[1];
            pSkipCharacters[0] = "."[0];
        }
    }

    private bool IsSkipCharacter(ushort wChar)
    {
        for (int i = 0; i < iSkipCharacter; ++i)
        {
            if (pSkipCharacters[i] == wChar)
                return true;
        }
        return false;
    }

    private bool IsTerminateCharacter(ushort wChar)
    {
        for (int i = 0; i < 3; ++i)
        {
            if (pTerminateChatacter[i] == wChar)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Inserts str under pRoot one lowercased character at a time, stopping at the first terminate
    /// character and leaving out skip characters, then marks the last node reached as a word end.
    /// Nodes are shared, so adding a prefix of a stored word only sets bTerminate on an inner node.
    /// It always returns true.
    /// </summary>
    private bool AddWord(string str, WordNode pRoot)
    {
        WordNode pNode = pRoot;
        for (int ii = 0; ii < str.Length; ++ii)
        {
            string substring = str.Substring(ii);
            if (IsTerminateCharacter(substring[0]))
                break;
            if (IsSkipCharacter(substring[0]))
                continue;
            string lowerstring = substring.ToLower();
            ushort uic = lowerstring[0];

            if(pNode.pNext == null)
            { 
                // Child arrays are allocated lazily, one per node that gets a child, each with
                // Max_Word_Value slots.
                pNode.pNext = new WordNode[Max_Word_Value];
            }

            WordNode pParent = pNode;
            // Reuses an existing child or creates one; writing it back is needed for a new node
            // and changes nothing for an existing one.
            pNode = pParent.pNext[uic];
            if (pNode == null)
            {
                pNode = new WordNode();
            }
            pParent.pNext[uic] = pNode;

        }
        // If no character was stored, pNode is still pRoot, and the root itself is marked.
        pNode.bTerminate = true;

        return true;
    }

    void ReceiveStringCheck(cnEvent myevent)
    {
        string str = (string)myevent[0];
        CheckStringIgnoreBlank(ref str);
        myevent[0] = str;
    }

    /// <summary>
    /// Tries every start position that is not a skip character; where SearchString reports a
    /// blocked match of length n, the n characters from there are replaced by asterisks. Returns
    /// true if any replacement was made. Example outside Korea, with "bad" blocked and no allowed
    /// word starting with 'b': in "so b.ad!" the search at 'b' returns 4, because the skipped '.'
    /// counts, giving "so ****!".
    /// </summary>
    public bool CheckStringIgnoreBlank(ref string str)
    {
        bool bRet = false;

        for (int ii = 0; ii < str.Length; ++ii)
        {
            ushort c = str[ii];
            if (IsSkipCharacter(c))
                continue;
            string str1 = str.Substring(ii);
            int banlen = SearchString(str1);

            if(banlen > 0)
            {
                bRet = true;

                // One asterisk per matched character keeps str the same length, so ii and later
                // positions stay valid after the replacement.
                string starstr = "*";
                for (int i = 0; i < banlen - 1; ++i)
                {
                    starstr += "*";
                }

                string strhead = str.Substring(0, ii);
                strhead += starstr;
                string strend = str.Substring(ii+banlen);
                strhead += strend;
                str = strhead;
            }			
            else
            {
                // A negative banlen is a white-list match; subtracting it, less the loop's own step,
                // moves ii past that word.
                // Zero leaves ii unchanged.
                if (banlen < 0)
                    ii -= banlen + 1;

                if (ii >= str.Length)
                    break;
            }

        }
        return bRet;
    }

    /// <summary>
    /// Returns the length of the longest blocked word starting at str[0], counting skip characters
    /// inside it. Once the blocked path has ended, it returns instead minus the length of an
    /// allowed word matched from the start, and 0 when neither applies. Both tries advance together
    /// one character per step, and the walk ends at a terminate character.
    /// </summary>
    private int SearchString(string str)
    {
		WordNode pBlackNode = pBlackRoot;
        WordNode pWhiteNode = pWhiteRoot;
		

		int iCurrentSkip = 0;
        int iBanLength = 0;
		int iWhiteLength = 0;
		

        for (int ii = 0; ii < str.Length; ++ii)
        {
            string str1 = str.Substring(ii);

            ushort ic = str1[0];

            if (IsTerminateCharacter(ic))
                break;
            // Skip characters move neither trie but still count toward both lengths, so a match
            // spans them.
            if (IsSkipCharacter(ic))
            {
                //처리 하지 않고 
                iCurrentSkip++;
                iWhiteLength++;

            }
            else
            {
                string str2 = str1.ToLower();

				// Look-alike characters are mapped to letters before the lookup, so "b4d" and
				// "b@d" follow the same path as "bad"; only the first character of the mapped copy
				// is used.
				str2 = str2.Replace("4", "a");
				str2 = str2.Replace("5", "s");
				str2 = str2.Replace("@", "a");
				str2 = str2.Replace("1", "i");
				str2 = str2.Replace("&", "a");
				str2 = str2.Replace("7", "t");
				str2 = str2.Replace("3", "e");
	
                ic = str2[0];
				//길이 찾기의 결과는 BandLen히 가장 길어야 하며
				//Skip일 경우 또한 Result에 포함되어야 한다.



				//금지단어
				if(pBlackNode != null)
				{
					// Counts every character while the blocked path is alive, so at a word end it
					// holds the full span, skipped characters included.
					iCurrentSkip++;
					if(pBlackNode.pNext != null)
					{
						pBlackNode = pBlackNode.pNext[ic];
					}
					else
					{
						pBlackNode = null;
					}
				}


				if(pWhiteNode != null)
				{
					iWhiteLength++;
					if(pWhiteNode.pNext != null)
					{
						pWhiteNode = pWhiteNode.pNext[ic];
					}
					else
					{
						pWhiteNode = null;
					}
				}


				if ( pBlackNode != null) 
				{
					// A node that ends a word or has no children records a match, but the loop
					// goes on, so a longer blocked word wins over its prefix.
					if ( pBlackNode.bTerminate || pBlackNode.pNext == null )
					{
						iBanLength = iCurrentSkip;
					}
				} 
				else 
				{
					// With "class" allowed, "ass" blocked and no blocked word starting with 'c',
					// this returns -5, and the caller skips the whole word, so "ass" inside it is
					// never starred.
					if (pWhiteNode == null)
					{ break; }
					if ( pWhiteNode.bTerminate || pWhiteNode.pNext == null )
					{
						iBanLength = -iWhiteLength;
						break;
					}
				}
            }
			
			
			
		}


        return iBanLength;
    }

    /// <summary>
    /// Rejects a name that contains a space or equals the m_strName of any NanoTable entry. It also
    /// rejects one where, at any non-skip start position, a blocked word begins or SearchNameFilter
    /// reports a hit. Otherwise it returns true, as it does for an empty name.
    /// </summary>
    public bool NameCheck(string userName)
    {
        cnEvent reqTableEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
        reqTableEvent[0] = (int)TableContainer.TableObject.NanoTable;

        string[] testArray = userName.Split(' ');
        int blank_check = testArray.Length;
        
        // Split(' ') gives more than one piece only when the name contains a space.
        if (blank_check > 1) return false;


        NanoTableScript nanotabledata = new NanoTableScript();
        cnEvent.SendEvent(reqTableEvent);
        nanotabledata = (NanoTableScript)reqTableEvent[0];

        foreach (StringTableElement pElement in nanotabledata.m_pNanoStringData)
        {
            if (pElement.m_strName.Equals(userName))
                return false;
        }

        for (int ii = 0; ii < userName.Length; ++ii) // xml단어 비교 체크 
        {
            ushort c = userName[ii];
            if (IsSkipCharacter(c))
                continue;
            string str1 = userName.Substring(ii);
            int banlen = SearchString(str1);

            if (banlen > 0)
            { return false; }
            if (SearchNameFilter(str1))
            {
                return false;
                
            }
        }
        return true; // 검색된 이상한 문자가 없을 시 true 반환
    }

    /// <summary>
    /// Returns true, meaning reject, as soon as it meets a character that UniCodeChecker refuses,
    /// or when the name trie reaches a word end or a leaf. It returns false once the trie path dies
    /// or the text ends. Because NameCheck calls it at every start position, each non-skip,
    /// non-terminate character reaches UniCodeChecker unless an earlier position already rejected
    /// the name.
    /// </summary>
    private bool SearchNameFilter(string userName)
    {
        WordNode pNameNode = pNameRoot;
        int iCurrentSkip = 0;

        for (int ii = 0; ii < userName.Length; ++ii)
        {
            string str1 = userName.Substring(ii);
            ushort ic = str1[0];

            if (IsTerminateCharacter(ic))
                break;

            if (IsSkipCharacter(ic))
            {
                //처리 하지 않고 
                iCurrentSkip++;

            }
			else
            {
                string str2 = str1.ToLower();
                if (!UniCodeChecker(str2[0]))
                    return true;
				
                ic = str2[0];
				//길이 찾기의 결과는 BandLen히 가장 길어야 하며
				//Skip일 경우 또한 Result에 포함되어야 한다.
				//금지단어
				if(pNameNode != null)
				{
					iCurrentSkip++;
					if(pNameNode.pNext != null)
					{
						pNameNode = pNameNode.pNext[ic];
					}
					else
					{
						pNameNode = null;
					}
				}	
				if ( pNameNode != null) 
				{
					if ( pNameNode.bTerminate || pNameNode.pNext == null )
					{
                        return true;
					}
				} 
				else 
				{
					return false;
				}
            }
        }


        return false;
    }

    /// <summary>
    /// Maps enclosed numbers and letters to plain text: ①–⑨ and ⑴–⑼ become 1–9, ⑩ and ⑽ become
    /// "10", ⑪–⑮ and ⑾–⒂ become "11"–"15", and ⒜–⒵ and ⓐ–ⓩ become a–z. For example, ⑫ is one past
    /// ⑪, so it shifts to '2' and gives "12"; other characters are returned unchanged.
    /// </summary>
    private string ChangeSpclChar(char ch)
    {
        if (ChangeUnicode(ref ch, '①', '⑨', '1'))
        {
            return ch.ToString();
        }
        else if (ChangeUnicode(ref ch, '⑩', '⑩', '0'))
        {
            return "10";
        }
        else if (ChangeUnicode(ref ch, '⑪', '⑮', '1'))
        {
            return ("1" + ch.ToString());
        }
        else if (ChangeUnicode(ref ch, '⑴', '⑼', '1'))
        {
            return ch.ToString();
        }
        else if (ChangeUnicode(ref ch, '⑽', '⑽', '0'))
        {
            return "10";
        }
        else if (ChangeUnicode(ref ch, '⑾', '⒂', '1'))
        {
            return ("1" + ch.ToString());
        }
        else if (ChangeUnicode(ref ch, '⒜', '⒵', 'a'))
        {
            return ch.ToString();
        }
        else if (ChangeUnicode(ref ch, 'ⓐ', 'ⓩ', 'a'))
        {
            return ch.ToString();
        }
        return ch.ToString();
    }

    /// <summary>
    /// When ch lies in the inclusive range range1..range2, shifts it by begin minus range1 and
    /// returns true; otherwise ch is left unchanged and the result is false.
    /// </summary>
    private bool ChangeUnicode(ref char ch, char range1, char range2, char begin)
    {
		int ITmp = System.Convert.ToInt32(ch);
        if (range1 <= ch && range2 >= ch)
        {
            ITmp -= System.Convert.ToInt32(range1) - System.Convert.ToInt32(begin);
            ch = System.Convert.ToChar(ITmp);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Accepts ASCII letters and digits, and Hangul syllables 가–힣 only when the locale is Korea.
    /// </summary>
    private bool UniCodeChecker(char ch)
    {
        if ('A' <= ch && 'Z' >= ch)
            return true;

        if ('a' <= ch && 'z' >= ch)
            return true;

        if ('0' <= ch && '9' >= ch)
            return true;

        if (localized.local == eLocal.KOREA && '가' <= ch && '힣' >= ch)
            return true;

        return false;
    }
}
