// Stand-in for the Facebook plug-in for Android (FacebookAndroid): no network; prints the login and the
// share dialog's fields as the game handed them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FacebookAndroid
{
    public static void init(bool printDebugLogs) => Engine.Print(null, "[facebook] init");

    public static void login() => Engine.Print(null, "[facebook] login");

    public static void showFacebookShareDialog(Dictionary<string, object> parameters) =>
        Engine.Print(null, "[facebook] share dialog: " + string.Join(" | ", parameters.Select(p => p.Key + "=" + p.Value)));
}
