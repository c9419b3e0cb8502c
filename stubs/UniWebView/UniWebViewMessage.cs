// Stand-in for UniWebView's UniWebViewMessage: written from its callers in src/; a message the
// page sends by opening a uniwebview://path?key=value&... URL.
using System;
using System.Collections.Generic;

/// <summary>
/// A page message: its path and its URL-decoded arguments.
/// </summary>
public struct UniWebViewMessage
{
    private const string Scheme = "uniwebview://";

    /// <summary>
    /// The text the message was made from.
    /// </summary>
    public string rawMessage { get; private set; }

    /// <summary>
    /// The part before '?', without the scheme.
    /// </summary>
    public string path { get; private set; }

    /// <summary>
    /// The key=value pairs after '?', values percent-decoded; a later key replaces an earlier one.
    /// </summary>
    public Dictionary<string, string> args { get; private set; }

    /// <summary>
    /// Parses "path?key=value&amp;...", with or without "uniwebview://" in front.
    /// </summary>
    public UniWebViewMessage(string rawMessage)
    {
        this.rawMessage = rawMessage;
        args = new Dictionary<string, string>();

        string text = rawMessage ?? string.Empty;
        if (text.StartsWith(Scheme, StringComparison.OrdinalIgnoreCase))
        {
            text = text.Substring(Scheme.Length);
        }

        int question = text.IndexOf('?');
        if (question < 0)
        {
            path = text;
            return;
        }

        path = text.Substring(0, question);
        foreach (string pair in text.Substring(question + 1).Split('&'))
        {
            if (pair.Length == 0)
            {
                continue;
            }
            int equals = pair.IndexOf('=');
            string key = equals < 0 ? pair : pair.Substring(0, equals);
            string value = equals < 0 ? string.Empty : pair.Substring(equals + 1);
            args[Uri.UnescapeDataString(key)] = Uri.UnescapeDataString(value);
        }
    }
}
