// Stand-in for the analytics wrapper, not the analytics service: it prints each event it is given.
using System;

public class LANRIDORFlurry
{
    public static LANRIDORFlurry Instance = new LANRIDORFlurry();
    public void pSetEventStr(string name) { Console.WriteLine("analytics: " + name); }
    public void pSetEventKeyVal(string key, string value) { Console.WriteLine("analytics: " + key + " = " + value); }
}
