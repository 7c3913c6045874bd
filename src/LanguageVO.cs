/*
 * Asset table of localized strings: each row has an integer key iD, a txt column and one string
 * field per language column, so a new language needs a new field here.
 */
using System;
using UnityEngine;

[Serializable]
public class LanguageVO : ScriptableObject
{
    public LanguageData[] language;
}

[Serializable]
public class LanguageData
{
    public int iD;
    public string txt;
    public string zhHans;
    public string en;
    public string zhHant;
    public string ja;
    public string ko;
    public string th;
    public string de;
    public string fr;
    public string br;
    public string ru;
    public string es;
    public string it;
    public string tr;
    public string ind;
}
