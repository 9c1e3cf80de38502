/*
 * A mutable record for one command: a command name, up to three string values, an integer time and
 * four option strings, each written and read through paired Set and Get methods.
 */
using UnityEngine;

public class cCommandData
{
    /// <summary>
    /// Every string field starts as "none" except the face and position options, so "none" marks a
    /// string that is still unset.
    /// </summary>
    private string dataCmd;
    private string dataValue;
    private string dataValue2;
    private string dataValue3;
    private int    dataTime;
    private string optFace;
    private string optJump;
    private string msgType;
    private string optPos;

    /// <summary>
    /// Delegates to InitData so a new instance and a reset instance hold the same defaults.
    /// </summary>
    public cCommandData() {
        InitData();
    }
    /// <summary>
    /// Public so one instance can be cleared and reused; it overwrites every field, including
    /// values set earlier.
    /// </summary>
    public void InitData() {
        dataCmd = "none";
        dataValue = "none";
        dataValue2 = "none";
        dataValue3 = "none";
        dataTime = 0;
        optFace = "futu";
        optJump = "none";
        msgType = "none";
        optPos = "c";
    }
    /// <summary>
    /// Each setter stores its argument as given, null included, and the matching getter returns it
    /// unchanged.
    /// </summary>
    public void SetCmd(string set_cmd) {
        dataCmd = set_cmd;
    }
    public void SetValue(string set_value) {
        dataValue = set_value;
    }
    public void SetValue2(string set_value) {
        dataValue2 = set_value;
    }
    public void SetValue3(string set_value) {
        dataValue3 = set_value;
    }
    /// <summary>
    /// Starts at 0; any int is stored, negative values included.
    /// </summary>
    public void SetTime(int set_time) {
        dataTime = set_time;
    }
    public void SetFace(string set_face) {
        optFace = set_face;
    }

    public void SetJump(string set_jump) {
        optJump = set_jump;
    }
    public void SetMsgType(string set_msgtype) {
        msgType = set_msgtype;
    }
    public void SetPos(string set_pos) {
        optPos = set_pos;
    }
    public string GetCmd() {
        return dataCmd;
    }
    public string GetValue() {
        return dataValue;
    }
    public string GetValue2() {
        return dataValue2;
    }
    public string GetValue3() {
        return dataValue3;
    }
    public int GetTime() {
        return dataTime;
    }
    public string GetFace() {
        return optFace;
    }

    public string GetJump() {
        return optJump;
    }
    public string GetMsgType() {
        return msgType;
    }
    public string GetPos() {
        return optPos;
    }

   
}
