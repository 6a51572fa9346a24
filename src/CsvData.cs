/*
 * A ScriptableObject asset holding one string and one byte array.
 */
using UnityEngine;

public class CsvData : ScriptableObject
{
    public string content;
    public byte[] data;
}
