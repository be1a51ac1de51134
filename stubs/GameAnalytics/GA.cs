/*
 * Stand-in for the GameAnalytics Unity SDK (GA): no service is reached. Each event is kept in
 * GA.SentEvents and written to the log, so a run shows what the game reports.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GA
{
    public class Settings
    {
        public string ApiKey;
        public string Build;
    }

    public class SubmitApi
    {
        public string GameKey { get; private set; }
        public void SetupKeys(string gameKey, string secretKey) { GameKey = gameKey; }
    }

    public class EventApi
    {
        private readonly string m_kind;
        internal EventApi(string kind) { m_kind = kind; }
        public void NewEvent(string eventName) { Send(m_kind, eventName, null); }
        public void NewEvent(string eventName, float value) { Send(m_kind, eventName, value); }
        public void NewEvent(string eventName, string message) { Send(m_kind, eventName, message); }
        public void NewEvent(string eventName, string currency, int amount) { Send(m_kind, eventName, currency + " " + amount); }
    }

    public class Api
    {
        public readonly SubmitApi Submit = new SubmitApi();
        public readonly EventApi Design = new EventApi("Design");
        public readonly EventApi Quality = new EventApi("Quality");
        public readonly EventApi Business = new EventApi("Business");
    }

    public static readonly Settings SettingsGA = new Settings();
    public static readonly Api API = new Api();

    /// <summary>Every event sent, as "Kind:name[:value]".</summary>
    public static readonly List<string> SentEvents = new List<string>();

    private static void Send(string kind, string eventName, object value)
    {
        string entry = kind + ":" + eventName + (value == null ? string.Empty : ":" + value);
        SentEvents.Add(entry);
        Debug.Log("[GA] " + entry);
    }
}
