/*
 * Holds one serializable configuration pair of key and value text.
 */
using System;
using UnityEngine;
using FileHelpers;
using ProtoBuf;

[Serializable]
public class ConfigEntry
{
    public string key;
    public string val;
}
