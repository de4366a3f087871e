// Stand-ins for the two outside services that the game calls: analytics and interstitial ads.
// Each prints what it would send or show, and does nothing more.
using System;

public class LANRIDORFlurry
{
    public static readonly LANRIDORFlurry Instance = new LANRIDORFlurry();

    public void pSetEventKeyVal(string key, string value) => Console.WriteLine($"Analytics: {key} = {value}");

    public void pSetEventNameKeyVal(string name, string key, string value) => Console.WriteLine($"Analytics: {name}: {key} = {value}");
}

public class GBNHZshow
{
    public static readonly GBNHZshow Instance = new GBNHZshow();

    public void Show(string placement) => Console.WriteLine("Ad shown: " + placement);
}
