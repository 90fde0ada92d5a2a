/*
 * Declares a downsampling level enum and a struct of four unsigned integers.
 */
using System;
using UnityEngine;

public enum Downsample
{
    Full,
    Half,
    Quarter
}

internal struct ABCDStruct
{
    public uint A;
    public uint B;
    public uint C;
    public uint D;
}
