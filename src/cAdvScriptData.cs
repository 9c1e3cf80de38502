/*
 * Parses a script whose lines are separated by CRLF into a list of cCommandData entries, then acts
 * as a cursor over that list. SetScriptData classifies each line by its first character or its
 * first space-separated word. It tracks select and random-jump blocks with local mode flags. As it
 * goes, it records distinct tatie entries and distinct bg, bgm and se names in the public lists.
 * Playback moves cmdIndex with NextCmd, AddCmdIndex, SetCmdIndex or JumpToStep, and reads entries
 * through GetCmd and GetCmdData, which both guard against an index outside the list. SetScriptData
 * only appends, so InitData must run before it to replace a script rather than extend it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// One instance holds one parsed script and its cursor; only the command lookup table is static and
/// shared by every instance.
/// </summary>
public class cAdvScriptData
{
    /// <summary>
    /// Position of the current command in cmdDataList. Nothing clamps it when it moves, so it can
    /// be negative or at or past Count; GetCmdData and GetCmd then return null or "error" instead
    /// of indexing.
    /// </summary>
    private int cmdIndex;

    /// <summary>
    /// Set only by a title command during parsing or by SetTitle, and reset to an empty string by
    /// InitData.
    /// </summary>
    private string eventTitle;

    /// <summary>
    /// Commands in script order. Comment lines and the sel and randomjump header lines are never
    /// stored, so positions here do not match the positions of lines in the script text.
    /// </summary>
    private List<cCommandData> cmdDataList;

    /// <summary>
    /// One entry per distinct pair of kind and fuku met in char commands; filled by SetScriptData
    /// and emptied by InitData.
    /// </summary>
    public List<cTextEventManagerData> tatieDataList;

    /// <summary>
    /// Distinct names from bg commands in first-seen order; a bg command with no name adds an empty
    /// string, once.
    /// </summary>
    public List<string> bgNameList;

    /// <summary>
    /// Distinct names from bgm commands that carry a name, in first-seen order.
    /// </summary>
    public List<string> bgmNameList;

    /// <summary>
    /// Distinct names from se commands that carry a name, in first-seen order.
    /// </summary>
    public List<string> seNameList;

    /// <summary>
    /// Maps the first word of an ordinary line to a case number in the switch of SetScriptData;
    /// words parsed the same way share a number, for example fadein, fadeout, wipein and wipeout
    /// all map to 24. The default string comparer is case-sensitive, which is why wait_l and wait_L
    /// are listed separately. It is built on first need and then kept for all instances.
    /// </summary>
    private static Dictionary<string, int> commandKindTable;

    /// <summary>
    /// Starts with empty lists, an empty title and the cursor at zero, by running the same reset
    /// used before loading another script.
    /// </summary>
    public cAdvScriptData()
    {
        this.InitData();
    }

    /// <summary>
    /// Creates each list only when it is still null and clears it afterwards. The same list objects
    /// therefore survive a reset, and any outside reference to a public list sees it emptied rather
    /// than replaced.
    /// </summary>
    public void InitData()
    {
        if (this.cmdDataList == null)
        {
            this.cmdDataList = new List<cCommandData>();
        }
        this.cmdDataList.Clear();
        this.cmdIndex = 0;
        this.eventTitle = string.Empty;
        if (this.tatieDataList == null)
        {
            this.tatieDataList = new List<cTextEventManagerData>();
        }
        this.tatieDataList.Clear();
        if (this.bgNameList == null)
        {
            this.bgNameList = new List<string>();
        }
        this.bgNameList.Clear();
        if (this.bgmNameList == null)
        {
            this.bgmNameList = new List<string>();
        }
        this.bgmNameList.Clear();
        if (this.seNameList == null)
        {
            this.seNameList = new List<string>();
        }
        this.seNameList.Clear();
    }

    /// <summary>
    /// Appends one command for each non-empty line of get_text, except the lines dropped below.
    /// Lines must be separated by CRLF; a text that uses bare LF stays one long line. The select
    /// and random-jump flags are locals, so a block left open at the end of one call does not carry
    /// into the next. Nothing is cleared first.
    /// </summary>
    public void SetScriptData(string get_text)
    {
        // Copying through a StringBuilder turns a null argument into an empty string, because
        // appending a null string adds nothing; Split below therefore never sees null.
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append(get_text);
        string text = stringBuilder.ToString();
        string[] separator = new string[]
        {
            "\r\n"
        };
        // RemoveEmptyEntries drops blank lines, so consecutive CRLFs produce no commands. A line
        // holding only spaces is kept and ends up as a command on which SetCmd is never called.
        string[] array = text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
        // Select mode. A sel or select line sets it and selend clears it; while it is set, every
        // line not starting with #, * or [ becomes a choice.
        int num = 0;
        // Random-jump mode. A randomjump line sets it and randomjumpend or endrandom clears it.
        // Select mode is tested first, so while select mode is on, a randomjump line is read as a
        // choice and does not enter this mode.
        int num2 = 0;
        if (array != null)
        {
            for (int i = 0; i < array.Length; i++)
            {
                // A fresh command for every line; it is stored at the end unless num3 was cleared,
                // even when no branch called SetCmd on it.
                cCommandData cCommandData = new cCommandData();
                // 1 keeps this line's command; 0 marks comment lines and block headers, which
                // produce no entry.
                int num3 = 1;
                if (array[i].Length > 0)
                {
                    StringBuilder stringBuilder2 = new StringBuilder();
                    stringBuilder2.Append(array[i]);
                    array[i] = stringBuilder2.ToString();
                    // The first character picks the line type. #, * and [ are tested before the
                    // mode flags, so comments, labels and messages still work inside select and
                    // random-jump blocks.
                    string text2 = array[i].Substring(0, 1);
                    if (text2.Equals("#"))
                    {
                        // A line starting with # is a comment and is not stored.
                        num3 = 0;
                    }
                    else if (text2.Equals("*"))
                    {
                        // A label line. The value is everything after the asterisk with nothing
                        // trimmed, so *intro stores intro, and JumpToStep must be given intro to
                        // find it.
                        cCommandData.SetCmd("step");
                        string value = array[i].Substring(1);
                        cCommandData.SetValue(value);
                    }
                    else if (text2.Equals("["))
                    {
                        cCommandData.SetCmd("msg");
                        // Finds the first semicolon after the opening bracket. The text lies
                        // between the bracket and the semicolon, and the message type starts two
                        // characters past the semicolon, so one character after the semicolon is
                        // skipped.
                        int num4 = array[i].IndexOf(';', 1);
                        if (num4 > 1)
                        {
                            // Example: for [abc;]x the semicolon is at 4, the text is abc from
                            // positions 1 to 3, and since the length 7 exceeds 6 the type is x,
                            // taken from position 6.
                            string value2 = array[i].Substring(1, num4 - 1);
                            // The type stays none when the line ends at or just after the skipped
                            // character.
                            string msgType = "none";
                            if (array[i].Length > num4 + 2)
                            {
                                msgType = array[i].Substring(num4 + 2);
                            }
                            cCommandData.SetValue(value2);
                            cCommandData.SetMsgType(msgType);
                        }
                        else
                        {
                            // Reached when there is no semicolon (index -1) or it directly follows
                            // the bracket (index 1). With -1 the type becomes everything after the
                            // bracket, so [abc gives empty text and type abc; [;]x gives empty
                            // text and type x; a lone [ gives type none.
                            string msgType2 = "none";
                            if (array[i].Length > num4 + 2)
                            {
                                msgType2 = array[i].Substring(num4 + 2);
                            }
                            cCommandData.SetValue(string.Empty);
                            cCommandData.SetMsgType(msgType2);
                        }
                    }
                    else if (num == 1)
                    {
                        // Inside a select block, each line is a choice written as text and target
                        // separated by a space. Only the first two words are read, so choice text
                        // cannot contain spaces.
                        cCommandData.SetCmd("select");
                        string[] array2 = array[i].Split(new char[]
                        {
                            ' '
                        });
                        if (array2 != null)
                        {
                            // Two or more words give a choice with value and jump, and any further
                            // words are ignored. A single word other than selend still yields a
                            // select entry with neither value nor jump set.
                            if (array2.Length >= 2)
                            {
                                cCommandData.SetValue(array2[0]);
                                cCommandData.SetJump(array2[1]);
                            }
                            else if (array2[0] == "selend")
                            {
                                // selend closes the block and is itself stored, under the command
                                // name selend.
                                num = 0;
                                cCommandData.SetCmd("selend");
                            }
                        }
                    }
                    else if (num2 == 1)
                    {
                        // Inside a random-jump block, each line with two or more words becomes a
                        // randomjump entry whose value and jump are its first two words.
                        string[] array3 = array[i].Split(new char[]
                        {
                            ' '
                        });
                        if (array3 != null)
                        {
                            // A one-word line that is neither end word is still stored, with
                            // SetCmd never called on it.
                            if (array3.Length >= 2)
                            {
                                cCommandData.SetCmd("randomjump");
                                cCommandData.SetValue(array3[0]);
                                cCommandData.SetJump(array3[1]);
                            }
                            else if (array3[0] == "randomjumpend" || array3[0] == "endrandom")
                            {
                                // Either end word closes the block and clears both mode flags; the
                                // entry is stored as randomjumpend whichever spelling was used.
                                num = 0;
                                cCommandData.SetCmd("randomjumpend");
                                num2 = 0;
                            }
                        }
                    }
                    else
                    {
                        // Ordinary command line: the first space-separated word names the command
                        // and later words are its arguments by position. Split keeps empty words,
                        // so a doubled space shifts the arguments, and a line starting with a
                        // space has an empty first word that matches nothing in the table.
                        string[] array4 = array[i].Split(new char[]
                        {
                            ' '
                        });
                        if (array4 != null)
                        {
                            string text3 = array4[0];
                            if (text3 != null)
                            {
                                int cmdKind;
                                // Built by the first ordinary line parsed by any instance, then
                                // reused by all later calls.
                                if (cAdvScriptData.commandKindTable == null)
                                {
                                    Dictionary<string, int> dictionary2 = new Dictionary<string, int>(89);
                                    dictionary2.Add("sel", 0);
                                    dictionary2.Add("select", 0);
                                    dictionary2.Add("randomjump", 1);
                                    dictionary2.Add("color", 2);
                                    dictionary2.Add("fcolor", 2);
                                    dictionary2.Add("wait", 3);
                                    dictionary2.Add("wait_l", 4);
                                    dictionary2.Add("wait_L", 4);
                                    dictionary2.Add("wait_m", 5);
                                    dictionary2.Add("wait_M", 5);
                                    dictionary2.Add("wait_s", 6);
                                    dictionary2.Add("wait_S", 6);
                                    dictionary2.Add("char", 7);
                                    dictionary2.Add("chardel", 8);
                                    dictionary2.Add("bg", 9);
                                    dictionary2.Add("emotion", 10);
                                    dictionary2.Add("emotiondel", 11);
                                    dictionary2.Add("jump", 12);
                                    dictionary2.Add("leveljump", 13);
                                    dictionary2.Add("se", 14);
                                    dictionary2.Add("bgm", 15);
                                    dictionary2.Add("jikijump", 16);
                                    dictionary2.Add("rarejump", 17);
                                    dictionary2.Add("setmef", 18);
                                    dictionary2.Add("mefjump", 19);
                                    dictionary2.Add("resultjump", 20);
                                    dictionary2.Add("kikanjump", 21);
                                    dictionary2.Add("draftjump", 22);
                                    dictionary2.Add("yushoujump", 23);
                                    dictionary2.Add("fadein", 24);
                                    dictionary2.Add("fadeout", 24);
                                    dictionary2.Add("wipein", 24);
                                    dictionary2.Add("wipeout", 24);
                                    dictionary2.Add("title", 25);
                                    dictionary2.Add("location", 26);
                                    dictionary2.Add("tab", 27);
                                    dictionary2.Add("itemget", 28);
                                    dictionary2.Add("stup", 29);
                                    dictionary2.Add("stdown", 29);
                                    dictionary2.Add("stupconnect", 29);
                                    dictionary2.Add("stdownconnect", 29);
                                    dictionary2.Add("chousiup", 30);
                                    dictionary2.Add("chousiuploop", 31);
                                    dictionary2.Add("finisherselect", 32);
                                    dictionary2.Add("finisherchusen", 33);
                                    dictionary2.Add("finisherget", 34);
                                    dictionary2.Add("tutorialwait", 35);
                                    dictionary2.Add("sanime", 36);
                                    dictionary2.Add("connectwait", 37);
                                    dictionary2.Add("setsenshu", 38);
                                    dictionary2.Add("end", 39);
                                    dictionary2.Add("msgdel", 39);
                                    dictionary2.Add("bgmstop", 39);
                                    dictionary2.Add("shutujojump", 39);
                                    dictionary2.Add("kizai", 39);
                                    dictionary2.Add("kizaibuy", 39);
                                    dictionary2.Add("konyujump", 39);
                                    dictionary2.Add("sitadorijump", 39);
                                    dictionary2.Add("kizaibreak", 39);
                                    dictionary2.Add("breakitiran", 39);
                                    dictionary2.Add("breakitiranloop", 39);
                                    dictionary2.Add("rankupjump", 39);
                                    dictionary2.Add("meimoncntjump", 39);
                                    dictionary2.Add("draft", 39);
                                    dictionary2.Add("draftresult", 39);
                                    dictionary2.Add("drafttoroku", 39);
                                    dictionary2.Add("aitekouselect", 39);
                                    dictionary2.Add("captainselect", 39);
                                    dictionary2.Add("taikairesultjump", 39);
                                    dictionary2.Add("nyubujump", 39);
                                    dictionary2.Add("shoukailoop", 39);
                                    dictionary2.Add("nyubuitiran", 39);
                                    dictionary2.Add("nyubuitiranloop", 39);
                                    dictionary2.Add("kegaitiran", 39);
                                    dictionary2.Add("kegaitiranloop", 39);
                                    dictionary2.Add("kifukinresult", 39);
                                    dictionary2.Add("cpulevelresult", 39);
                                    dictionary2.Add("itemresult", 39);
                                    dictionary2.Add("stview", 39);
                                    dictionary2.Add("playerlevelup", 39);
                                    dictionary2.Add("chousiupresult", 39);
                                    dictionary2.Add("settensaif", 39);
                                    dictionary2.Add("sethasseiup", 39);
                                    dictionary2.Add("settaisakuf", 39);
                                    dictionary2.Add("usernametouroku", 39);
                                    dictionary2.Add("windowoff", 39);
                                    dictionary2.Add("windowon", 39);
                                    dictionary2.Add("skipstop", 39);
                                    dictionary2.Add("connectmainget", 39);
                                    cAdvScriptData.commandKindTable = dictionary2;
                                }
                                // A word missing from the table skips the switch, and the command
                                // is still stored with no name set; unknown commands are not
                                // reported here.
                                if (cAdvScriptData.commandKindTable.TryGetValue(text3, out cmdKind))
                                {
                                    switch (cmdKind)
                                    {
                                        case 0:
                                            // sel or select opens a choice block; the header line
                                            // itself is not stored.
                                            num = 1;
                                            num3 = 0;
                                            break;
                                        case 1:
                                            // randomjump opens a random-jump block; the header
                                            // line itself is not stored.
                                            num2 = 1;
                                            num3 = 0;
                                            break;
                                        case 2:
                                            // color and fcolor keep their own word as the command
                                            // name, so later code can still tell them apart.
                                            cCommandData.SetCmd(array4[0]);
                                            if (array4.Length >= 2)
                                            {
                                                cCommandData.SetValue(array4[1]);
                                            }
                                            break;
                                        case 3:
                                            {
                                                // wait keeps its word. int.TryParse leaves 0 when
                                                // the argument is not a number, so wait abc stores
                                                // time 0, while wait with no argument never calls
                                                // SetTime at all.
                                                cCommandData.SetCmd(array4[0]);
                                                if (array4.Length >= 2)
                                                {
                                                    int num5 = 0;
                                                    int.TryParse(array4[1], out num5);
                                                    cCommandData.SetTime(num5);
                                                }
                                                break;
                                            }
                                        case 4:
                                            // The sized waits are stored as a plain wait with a
                                            // fixed time: 90 for wait_l, 30 for wait_m and 10 for
                                            // wait_s, in either letter case.
                                            cCommandData.SetCmd("wait");
                                            cCommandData.SetTime(90);
                                            break;
                                        case 5:
                                            cCommandData.SetCmd("wait");
                                            cCommandData.SetTime(30);
                                            break;
                                        case 6:
                                            cCommandData.SetCmd("wait");
                                            cCommandData.SetTime(10);
                                            break;
                                        case 7:
                                            {
                                                // char reads name, face and position, with position
                                                // c when it is omitted, and also records the name
                                                // with a fuku number in tatieDataList.
                                                cCommandData.SetCmd(array4[0]);
                                                cTextEventManagerData cTextEventManagerData = new cTextEventManagerData();
                                                // Without a name argument, the kind recorded is an
                                                // empty string; fuku starts at 0.
                                                int num6 = 0;
                                                string text4 = string.Empty;
                                                if (array4.Length >= 2)
                                                {
                                                    cCommandData.SetValue(array4[1]);
                                                    text4 = array4[1];
                                                }
                                                if (array4.Length >= 3)
                                                {
                                                    cCommandData.SetFace(array4[2]);
                                                }
                                                string pos = "c";
                                                if (array4.Length >= 4)
                                                {
                                                    pos = array4[3];
                                                }
                                                cCommandData.SetPos(pos);
                                                // When manager_data has an entry at managerEventId,
                                                // that entry's fuku is used. The exceptions are
                                                // kotyou and ryoko, which always get 0, and kotyou
                                                // is recorded as koutyou. The rename affects only
                                                // the tatieDataList entry; the command value keeps
                                                // the word as written. Without such an entry, no
                                                // rename happens and fuku stays 0.
                                                if (cGlobalData.manager_data != null)
                                                {
                                                    if (cGlobalData.manager_data.Count > cGlobalData.managerEventId)
                                                    {
                                                        cManagerCharData.Parameta parameta = cGlobalData.manager_data[cGlobalData.managerEventId];
                                                        num6 = parameta.fuku;
                                                        if (text4 == "kotyou")
                                                        {
                                                            text4 = "koutyou";
                                                            num6 = 0;
                                                        }
                                                        else if (text4 == "ryoko")
                                                        {
                                                            num6 = 0;
                                                        }
                                                    }
                                                }
                                                bool flag = false;
                                                // An entry is added only when none has both the same
                                                // kind and the same fuku, so one name can appear
                                                // several times with different fuku values.
                                                for (int j = 0; j < this.tatieDataList.Count; j++)
                                                {
                                                    if (this.tatieDataList[j].GetKind().Equals(text4) && this.tatieDataList[j].GetFuku() == num6)
                                                    {
                                                        flag = true;
                                                    }
                                                }
                                                if (!flag)
                                                {
                                                    cTextEventManagerData.SetFuku(num6);
                                                    cTextEventManagerData.SetKind(text4);
                                                    this.tatieDataList.Add(cTextEventManagerData);
                                                }
                                                break;
                                            }
                                        case 8:
                                            {
                                                // chardel takes only a position, defaulting to a
                                                // when omitted.
                                                cCommandData.SetCmd(array4[0]);
                                                string pos2 = "a";
                                                if (array4.Length >= 2)
                                                {
                                                    pos2 = array4[1];
                                                }
                                                cCommandData.SetPos(pos2);
                                                break;
                                            }
                                        case 9:
                                            {
                                                // bg with no name stores an empty value and, the
                                                // first time, an empty string in bgNameList.
                                                cCommandData.SetCmd(array4[0]);
                                                string text5 = string.Empty;
                                                if (array4.Length >= 2)
                                                {
                                                    text5 = array4[1];
                                                }
                                                cCommandData.SetValue(text5);
                                                bool flag2 = false;
                                                for (int k = 0; k < this.bgNameList.Count; k++)
                                                {
                                                    // String.Equals on strings is ordinal, so names
                                                    // differing only in case are kept as separate
                                                    // entries.
                                                    if (this.bgNameList[k].Equals(text5))
                                                    {
                                                        flag2 = true;
                                                    }
                                                }
                                                if (!flag2)
                                                {
                                                    this.bgNameList.Add(text5);
                                                }
                                                break;
                                            }
                                        case 10:
                                            {
                                                // emotion reads a value and a position, the position
                                                // defaulting to c as for char.
                                                cCommandData.SetCmd(array4[0]);
                                                if (array4.Length >= 2)
                                                {
                                                    cCommandData.SetValue(array4[1]);
                                                }
                                                string pos3 = "c";
                                                if (array4.Length >= 3)
                                                {
                                                    pos3 = array4[2];
                                                }
                                                cCommandData.SetPos(pos3);
                                                break;
                                            }
                                        case 11:
                                            {
                                                // emotiondel takes only a position, defaulting to a
                                                // like chardel.
                                                cCommandData.SetCmd(array4[0]);
                                                string pos4 = "a";
                                                if (array4.Length >= 2)
                                                {
                                                    pos4 = array4[1];
                                                }
                                                cCommandData.SetPos(pos4);
                                                break;
                                            }
                                        case 12:
                                            // jump stores its target both as the value and as the
                                            // jump, and sets neither when no target is given.
                                            cCommandData.SetCmd(array4[0]);
                                            if (array4.Length >= 2)
                                            {
                                                cCommandData.SetValue(array4[1]);
                                                cCommandData.SetJump(array4[1]);
                                            }
                                            break;
                                        case 13:
                                            // leveljump keeps only its first argument, as the
                                            // value.
                                            cCommandData.SetCmd(array4[0]);
                                            if (array4.Length >= 2)
                                            {
                                                cCommandData.SetValue(array4[1]);
                                            }
                                            break;
                                        case 14:
                                            // se with no name stores only the command name; a
                                            // given name is added to seNameList if not already
                                            // present.
                                            cCommandData.SetCmd(array4[0]);
                                            if (array4.Length >= 2)
                                            {
                                                cCommandData.SetValue(array4[1]);
                                                bool flag3 = false;
                                                for (int l = 0; l < this.seNameList.Count; l++)
                                                {
                                                    if (this.seNameList[l].Equals(array4[1]))
                                                    {
                                                        flag3 = true;
                                                    }
                                                }
                                                if (!flag3)
                                                {
                                                    this.seNameList.Add(array4[1]);
                                                }
                                            }
                                            break;
                                        case 15:
                                            // bgm follows the same rule as se, using bgmNameList.
                                            cCommandData.SetCmd(array4[0]);
                                            if (array4.Length >= 2)
                                            {
                                                cCommandData.SetValue(array4[1]);
                                                bool flag4 = false;
                                                for (int m = 0; m < this.bgmNameList.Count; m++)
                                                {
                                                    if (this.bgmNameList[m].Equals(array4[1]))
                                                    {
                                                        flag4 = true;
                                                    }
                                                }
                                                if (!flag4)
                                                {
                                                    this.bgmNameList.Add(array4[1]);
                                                }
                                            }
                                            break;
                                        case 16:
                                            // jikijump always gets an empty value and ignores any
                                            // words after it.
                                            cCommandData.SetCmd(array4[0]);
                                            cCommandData.SetValue(string.Empty);
                                            break;
                                        case 17:
                                            // rarejump takes the value from the second word and
                                            // the jump target from the third, each set only when
                                            // present.
                                            cCommandData.SetCmd(array4[0]);
                                            if (array4.Length >= 2)
                                            {
                                                cCommandData.SetValue(array4[1]);
                                            }
                                            if (array4.Length >= 3)
                                            {
                                                cCommandData.SetJump(array4[2]);
                                            }
                                            break;
                                        case 18:
                                            // setmef keeps only its first argument, as the value.
                                            cCommandData.SetCmd(array4[0]);
                                            if (array4.Length >= 2)
                                            {
                                                cCommandData.SetValue(array4[1]);
                                            }
                                            break;
                                        case 19:
                                            cCommandData.SetCmd(array4[0]);
                                            // mefjump needs all four arguments; with fewer, none
                                            // of value, value2, value3 or jump is set, not even
                                            // the ones that were given.
                                            if (array4.Length >= 5)
                                            {
                                                cCommandData.SetValue(array4[1]);
                                                cCommandData.SetValue2(array4[2]);
                                                cCommandData.SetValue3(array4[3]);
                                                cCommandData.SetJump(array4[4]);
                                            }
                                            break;
                                        case 20:
                                            cCommandData.SetCmd(array4[0]);
                                            // With fewer than three arguments, resultjump stores
                                            // none in all three values and discards any that were
                                            // given.
                                            if (array4.Length >= 4)
                                            {
                                                cCommandData.SetValue(array4[1]);
                                                cCommandData.SetValue2(array4[2]);
                                                cCommandData.SetValue3(array4[3]);
                                            }
                                            else
                                            {
                                                cCommandData.SetValue("none");
                                                cCommandData.SetValue2("none");
                                                cCommandData.SetValue3("none");
                                            }
                                            break;
                                        case 21:
                                            cCommandData.SetCmd(array4[0]);
                                            // kikanjump needs three arguments, read as value,
                                            // value2 and jump; with fewer, only the name is set.
                                            if (array4.Length >= 4)
                                            {
                                                cCommandData.SetValue(array4[1]);
                                                cCommandData.SetValue2(array4[2]);
                                                cCommandData.SetJump(array4[3]);
                                            }
                                            break;
                                        case 22:
                                            cCommandData.SetCmd(array4[0]);
                                            // draftjump needs two arguments, read as value and
                                            // jump; with fewer, only the name is set.
                                            if (array4.Length >= 3)
                                            {
                                                cCommandData.SetValue(array4[1]);
                                                cCommandData.SetJump(array4[2]);
                                            }
                                            break;
                                        case 23:
                                            // yushoujump keeps only its first argument, as the
                                            // value.
                                            cCommandData.SetCmd(array4[0]);
                                            if (array4.Length >= 2)
                                            {
                                                cCommandData.SetValue(array4[1]);
                                            }
                                            break;
                                        case 24:
                                            // The fade and wipe commands keep their own word and
                                            // need both a value and a time: fadein x 30 stores
                                            // value x and time 30. With only one argument, nothing
                                            // but the name is set.
                                            cCommandData.SetCmd(array4[0]);
                                            if (array4.Length >= 3)
                                            {
                                                cCommandData.SetValue(array4[1]);
                                                int num7 = 0;
                                                try
                                                {
                                                    // int.Parse throws on text that is not a whole
                                                    // number or is out of int range; the catch logs an
                                                    // error and leaves the time at 0 rather than
                                                    // aborting the whole parse.
                                                    num7 = int.Parse(array4[2]);
                                                }
                                                catch
                                                {
                                                    Debug.LogError("int Parse Error");
                                                }
                                                cCommandData.SetTime(num7);
                                            }
                                            break;
                                        case 25:
                                            cCommandData.SetCmd(array4[0]);
                                            if (array4.Length >= 2)
                                            {
                                                // title joins every word after the first with single
                                                // spaces, so titles may contain spaces. For title A
                                                // B the words are title, A and B; the loop runs once
                                                // and yields A B. Doubled spaces survive, because
                                                // the empty word between them is joined back in.
                                                string text6 = array4[1];
                                                for (int n = 0; n < array4.Length - 2; n++)
                                                {
                                                    text6 = text6 + " " + array4[2 + n];
                                                }
                                                cCommandData.SetValue(text6);
                                                // Besides the command value, the text becomes the
                                                // event title returned by GetTitle, and a later
                                                // title line overwrites it.
                                                this.SetTitle(text6);
                                            }
                                            break;
                                        case 26:
                                            // location keeps only its first argument, as the
                                            // value.
                                            cCommandData.SetCmd(array4[0]);
                                            if (array4.Length >= 2)
                                            {
                                                cCommandData.SetValue(array4[1]);
                                            }
                                            break;
                                        case 27:
                                            {
                                                // tab joins its words the same way as title but
                                                // leaves the event title untouched; with no argument
                                                // its value is an empty string.
                                                cCommandData.SetCmd(array4[0]);
                                                string text7 = string.Empty;
                                                if (array4.Length >= 2)
                                                {
                                                    text7 = array4[1];
                                                    for (int num8 = 0; num8 < array4.Length - 2; num8++)
                                                    {
                                                        text7 = text7 + " " + array4[2 + num8];
                                                    }
                                                }
                                                cCommandData.SetValue(text7);
                                                break;
                                            }
                                        case 28:
                                            {
                                                cCommandData.SetCmd(array4[0]);
                                                // itemget uses 1 as its value when no argument
                                                // follows.
                                                string value = "1";
                                                if (array4.Length >= 2)
                                                {
                                                    value = array4[1];
                                                }
                                                cCommandData.SetValue(value);
                                                break;
                                            }
                                        case 29:
                                            {
                                                // The four stat commands share one layout: up to
                                                // three arguments go to value, value2 and value3,
                                                // each defaulting to none.
                                                cCommandData.SetCmd(array4[0]);
                                                string value2 = "none";
                                                if (array4.Length >= 2)
                                                {
                                                    value2 = array4[1];
                                                }
                                                cCommandData.SetValue(value2);
                                                value2 = "none";
                                                if (array4.Length >= 3)
                                                {
                                                    value2 = array4[2];
                                                }
                                                cCommandData.SetValue2(value2);
                                                value2 = "none";
                                                if (array4.Length >= 4)
                                                {
                                                    value2 = array4[3];
                                                }
                                                cCommandData.SetValue3(value2);
                                                break;
                                            }
                                        case 30:
                                            // chousiup sets value and value2 only when present,
                                            // with no defaults.
                                            cCommandData.SetCmd(array4[0]);
                                            if (array4.Length >= 2)
                                            {
                                                cCommandData.SetValue(array4[1]);
                                            }
                                            if (array4.Length >= 3)
                                            {
                                                cCommandData.SetValue2(array4[2]);
                                            }
                                            break;
                                        case 31:
                                            // chousiuploop takes only a jump target.
                                            cCommandData.SetCmd(array4[0]);
                                            if (array4.Length >= 2)
                                            {
                                                cCommandData.SetJump(array4[1]);
                                            }
                                            break;
                                        case 32:
                                            {
                                                // finisherselect reads two values, each defaulting
                                                // to none.
                                                cCommandData.SetCmd(array4[0]);
                                                string value3 = "none";
                                                if (array4.Length >= 2)
                                                {
                                                    value3 = array4[1];
                                                }
                                                cCommandData.SetValue(value3);
                                                value3 = "none";
                                                if (array4.Length >= 3)
                                                {
                                                    value3 = array4[2];
                                                }
                                                cCommandData.SetValue2(value3);
                                                break;
                                            }
                                        case 33:
                                            {
                                                // finisherchusen uses the same two-value layout as
                                                // finisherselect.
                                                cCommandData.SetCmd(array4[0]);
                                                string value4 = "none";
                                                if (array4.Length >= 2)
                                                {
                                                    value4 = array4[1];
                                                }
                                                cCommandData.SetValue(value4);
                                                value4 = "none";
                                                if (array4.Length >= 3)
                                                {
                                                    value4 = array4[2];
                                                }
                                                cCommandData.SetValue2(value4);
                                                break;
                                            }
                                        case 34:
                                            {
                                                cCommandData.SetCmd(array4[0]);
                                                // finisherget defaults its value to 1.
                                                string value5 = "1";
                                                if (array4.Length >= 2)
                                                {
                                                    value5 = array4[1];
                                                }
                                                cCommandData.SetValue(value5);
                                                break;
                                            }
                                        case 35:
                                            {
                                                cCommandData.SetCmd(array4[0]);
                                                // tutorialwait defaults its value to 1.
                                                string value6 = "1";
                                                if (array4.Length >= 2)
                                                {
                                                    value6 = array4[1];
                                                }
                                                cCommandData.SetValue(value6);
                                                break;
                                            }
                                        case 36:
                                            {
                                                cCommandData.SetCmd(array4[0]);
                                                // sanime defaults its value to 0.
                                                string value7 = "0";
                                                if (array4.Length >= 2)
                                                {
                                                    value7 = array4[1];
                                                }
                                                cCommandData.SetValue(value7);
                                                break;
                                            }
                                        case 37:
                                            // connectwait stores its first argument, or the string
                                            // true when there is none.
                                            cCommandData.SetCmd(array4[0]);
                                            if (array4.Length >= 2)
                                            {
                                                cCommandData.SetValue(array4[1]);
                                            }
                                            else
                                            {
                                                cCommandData.SetValue("true");
                                            }
                                            break;
                                        case 38:
                                            // setsenshu needs two arguments, stored as value and
                                            // value2; with fewer, only the name is set.
                                            cCommandData.SetCmd(array4[0]);
                                            if (array4.Length >= 3)
                                            {
                                                cCommandData.SetValue(array4[1]);
                                                cCommandData.SetValue2(array4[2]);
                                            }
                                            break;
                                        case 39:
                                            // Every word mapped to 39 is stored under its own
                                            // name, and its arguments are dropped.
                                            cCommandData.SetCmd(array4[0]);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
                // Only comment lines and block headers cleared num3; every other line is stored,
                // even one that matched no command.
                if (num3 != 0)
                {
                    this.cmdDataList.Add(cCommandData);
                }
            }
        }
    }

    public void SetTitle(string set_title)
    {
        this.eventTitle = set_title;
    }

    /// <summary>
    /// Moves the cursor by any amount, negative included, with no bounds check.
    /// </summary>
    public void AddCmdIndex(int add_index)
    {
        this.cmdIndex += add_index;
    }

    public void NextCmd()
    {
        this.cmdIndex++;
    }

    public void SetCmdIndex(int set_index)
    {
        this.cmdIndex = set_index;
    }

    /// <summary>
    /// Returns the command at the cursor, or null when the cursor is negative or at or past the
    /// end.
    /// </summary>
    public cCommandData GetCmdData()
    {
        if (this.cmdIndex < this.cmdDataList.Count && this.cmdIndex >= 0)
        {
            return this.cmdDataList[this.cmdIndex];
        }
        return null;
    }

    /// <summary>
    /// Returns the name of the cursor's command, or "error" when the cursor is out of range, so
    /// callers such as IsCommandNextEnd never index outside the list.
    /// </summary>
    public string GetCmd()
    {
        if (this.cmdIndex < this.cmdDataList.Count && this.cmdIndex >= 0)
        {
            return this.cmdDataList[this.cmdIndex].GetCmd();
        }
        return "error";
    }

    public int GetCmdIndex()
    {
        return this.cmdIndex;
    }

    /// <summary>
    /// Holds the text of the last title command parsed, or whatever SetTitle stored.
    /// </summary>
    public string GetTitle()
    {
        return this.eventTitle;
    }

    /// <summary>
    /// True once the cursor has moved past the last command; a negative cursor counts as not ended.
    /// With an empty list and cursor 0 it is already true.
    /// </summary>
    public bool IsCommandEnd()
    {
        return this.cmdIndex >= this.cmdDataList.Count && this.cmdIndex >= 0;
    }

    /// <summary>
    /// True when the current command is end, when the next one is end, or when there is no next
    /// command. With three commands and cursor 2 that are not end, 3 is not below 3, so the last
    /// branch returns true. With cursor -1 and a non-empty list it returns false.
    /// </summary>
    public bool IsCommandNextEnd()
    {
        if (this.GetCmd() == "end")
        {
            return true;
        }
        if (this.cmdIndex + 1 < this.cmdDataList.Count && this.cmdIndex >= 0)
        {
            if (this.cmdDataList[this.cmdIndex + 1].GetCmd() == "end")
            {
                return true;
            }
        }
        else if (this.cmdIndex + 1 >= this.cmdDataList.Count)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Puts the cursor on the first step entry whose value equals target_value, scanning from the
    /// start, so a repeated label always resolves to its earliest occurrence. The cursor lands on
    /// the step entry itself, not on the command after it. Labels are stored without the asterisk,
    /// so target_value must not include it.
    /// </summary>
    public void JumpToStep(string target_value)
    {
        Debug.Log("<color=#00ffff>jump:" + target_value + "</color>");
        cGlobalData.AddDebugStr("jump:" + target_value + string.Empty);
        this.cmdIndex = 0;
        // The scan covers every command in the list, plus one pass to detect the end.
        int num2 = this.cmdDataList.Count + 1;
        while (num2 > 0)
        {
            num2--;
            if (this.cmdDataList.Count <= this.cmdIndex)
            {
                // When the label is missing from the list, the cursor stops on the last
                // command: Count 10 gives 9, and an empty list gives -1.
                this.cmdIndex = this.cmdDataList.Count - 1;
                break;
            }
            // == compares the strings by value, so the match is exact and case-sensitive.
            if (this.cmdDataList[this.cmdIndex].GetCmd() == "step" && this.cmdDataList[this.cmdIndex].GetValue() == target_value)
            {
                num2 = 0;
                break;
            }
            this.cmdIndex++;
        }
        // Logged after the search, so the index shows where the cursor ended, including the
        // fallback to the last command.
        cGlobalData.AddDebugStr(string.Concat(new object[]
        {
            "JumpToStep cmdIndex:",
            this.cmdIndex,
            " cmdDataList.Count:",
            this.cmdDataList.Count
        }));
    }
}
