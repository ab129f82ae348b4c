/*
 * Message contract exposing type, name, subtype and timestamp accessors.
 */
using UnityEngine;
using System;

public interface IGWGMessage {
    string GetType();
    string GetName();
    string GetSubType();
    DateTime GetDateTime();
}
