/*
 * Types con into the Text on this object one character at a time, then calls ac. Writing begins in
 * Start when isOnStart is set, or when ToPrinter is called, and StopAll cancels it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class Typewriter : MonoBehaviour
{
    public float speed = 10;

    public string con;       //要输出的内容
    private Text _conText; //可以直接拿到 text
    /// <summary>
    /// The Text is fetched lazily so that ToPrinter works even if it is called before Start.
    /// </summary>
    private Text _Context { get { if (_conText == null) { _conText = GetComponent<Text>(); } return _conText; } }
    public bool isOnStart;   //是否在 Start 时开始输出
    public Action ac;        //输出完成后执行什么操作。
    public bool isWriting = false;//是否正在输出
    void Start()
    {
        if (isOnStart)
        {
            StartCoroutine(StartWrite());
        }
    }
    public void StopAll()
    {
        StopAllCoroutines();
    }
    public void ToPrinter(string conText, Action ac = null)
    {
        con = conText;
        this.ac = ac;
        // An earlier write keeps running, so call StopAll first to prevent two coroutines from
        // writing the same Text.
        StartCoroutine(StartWrite());
    }


    IEnumerator StartWrite()
    {
        isWriting = true;
        int curPos = 0;
        int length = con.Length;
        while (curPos < length)
        {
            curPos++;
            _Context.text = con.Substring(0, curPos);
            // A speed of 10 waits 0.1 s per character, so 20 characters take about 2 s.
            yield return new WaitForSeconds(1 / speed);
        }
        isWriting = false;

        if (ac != null)
        {
            ac();
        }
    }
}
