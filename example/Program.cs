using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Reset(null);
        Console.WriteLine("No scene is built yet.");
    }
}
