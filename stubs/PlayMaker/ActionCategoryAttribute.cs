// Stand-in for PlayMaker's ActionCategoryAttribute (the plug-in cannot be had here): the group an
// action is listed under in the editor; nothing reads it here.
using System;

namespace HutongGames.PlayMaker
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        public ActionCategoryAttribute(string category)
        {
        }
    }
}
