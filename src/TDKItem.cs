/*
 * A serializable key and value pair, used as one entry of TDKSozluk's items array.
 */
using System;

[Serializable]
public class TDKItem
{
    public string key;
    public string value;
}
