using System;

// Marks a member that the script binding must not export ([DoNotToLua] on GameFrame.LoadEffect).
// A marker only: nothing reads it at run time.
[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
public class DoNotToLuaAttribute : Attribute
{
}
