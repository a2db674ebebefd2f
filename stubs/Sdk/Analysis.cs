// Stand-in for the analytics SDK: each event is written as one line to the console, nothing is
// sent anywhere.
using System;

public enum Gender
{
    Male,
    Female,
}

public static class Analysis
{
    public static void Register(string username, Gender gender) => Console.WriteLine($"analysis: register {username} {gender}");

    public static void Login(string username) => Console.WriteLine($"analysis: login {username}");

    public static void Upgrade(string username, int level) => Console.WriteLine($"analysis: upgrade {username} {level}");

    public static void Ad(int requestedCount) => Console.WriteLine($"analysis: ad {requestedCount}");

    public static void XianYuan(int count) => Console.WriteLine($"analysis: xianyuan {count}");
}
