/*
 * Declares the callback type that receives a parsed SimpleJSON node.
 */
using SimpleJSON;

public delegate void WApiDelegate(JSONNode json);
