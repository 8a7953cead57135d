// Stand-in for Fungus: the attributes that describe commands and variable types to the
// Fungus editor. Nothing reads them at run time; they only keep their values.
using System;

namespace Fungus
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CommandInfoAttribute : Attribute
    {
        public CommandInfoAttribute(string category, string commandName, string shortDescription, int priority = 0)
        {
            Category = category;
            CommandName = commandName;
            ShortDescription = shortDescription;
            Priority = priority;
        }

        public string Category { get; }
        public string CommandName { get; }
        public string ShortDescription { get; }
        public int Priority { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class VariableInfoAttribute : Attribute
    {
        public VariableInfoAttribute(string category, string variableType, int order = 0)
        {
            Category = category;
            VariableType = variableType;
            Order = order;
        }

        public string Category { get; }
        public string VariableType { get; }
        public int Order { get; }
    }
}
