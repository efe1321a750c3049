/*
 * A serializable container that holds an array of TDKItem key and value pairs.
 */
using System;

[Serializable]
public class TDKSozluk
{
    public TDKItem[] items;
}
