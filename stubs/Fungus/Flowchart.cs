// Stand-in for Fungus: the flowchart, which holds variables by key and runs its blocks, and the
// MessageReceived handler that starts a block when a message is broadcast. GetI2LocID is the
// game's own addition to this library.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Fungus
{
    public class Flowchart : MonoBehaviour
    {
        /// <summary>The flowchart's variables; Variable components on its object are added in Awake.</summary>
        public List<Variable> variables = new List<Variable>();

        /// <summary>The flowchart's term category in the Fungus language source; the object's
        /// name when empty.</summary>
        public string localizationId = "";

        static readonly Regex variableToken = new Regex(@"\{\$([^{}]+)\}");

        protected virtual void Awake()
        {
            foreach (Variable v in GetComponents<Variable>())
            {
                if (!variables.Contains(v)) variables.Add(v);
            }
            AssignItemIds();
        }

        // ---- building in code ----

        /// <summary>For code that builds a flowchart: adds a block, started by the given message
        /// when one is given.</summary>
        public Block AddBlock(string blockName, string message = null)
        {
            Block block = gameObject.AddComponent<Block>();
            block.BlockName = blockName;
            if (!string.IsNullOrEmpty(message))
            {
                MessageReceived handler = gameObject.AddComponent<MessageReceived>();
                handler.message = message;
                handler.block = block;
            }
            return block;
        }

        internal void AssignItemIds()
        {
            Command[] commands = GetComponentsInChildren<Command>(true);
            int next = 0;
            foreach (Command c in commands) next = Math.Max(next, c.itemId + 1);
            foreach (Command c in commands)
            {
                if (c.itemId < 0) c.itemId = next++;
            }
        }

        // ---- blocks ----

        public virtual Block FindBlock(string blockName)
        {
            foreach (Block block in GetComponents<Block>())
            {
                if (block.BlockName == blockName) return block;
            }
            return null;
        }

        /// <summary>Starts the named block; false if there is none or it is already running.</summary>
        public virtual bool ExecuteBlock(string blockName)
        {
            Block block = FindBlock(blockName);
            if (block == null)
            {
                Debug.LogError($"Block '{blockName}' does not exist in flowchart '{name}'");
                return false;
            }
            return ExecuteBlock(block);
        }

        public virtual bool ExecuteBlock(Block block, int commandIndex = 0, Action onComplete = null)
            => block != null && block.Execute(commandIndex, onComplete);

        public virtual void StopBlock(string blockName)
        {
            Block block = FindBlock(blockName);
            if (block != null) block.Stop();
        }

        public virtual void StopAllBlocks()
        {
            foreach (Block block in GetComponents<Block>()) block.Stop();
        }

        /// <summary>Sends a message to every active flowchart: each block whose MessageReceived
        /// handler names it is started (unless it is already running). True if any block listens
        /// for the message.</summary>
        public static bool BroadcastFungusMessage(string messageName)
        {
            bool taken = false;
            foreach (MessageReceived handler in FindObjectsOfType<MessageReceived>())
            {
                if (handler.OnSendFungusMessage(messageName)) taken = true;
            }
            return taken;
        }

        /// <summary>Resets the commands (e.g. how often a say was shown) and/or the variables.</summary>
        public virtual void Reset(bool resetCommands, bool resetVariables)
        {
            if (resetCommands)
            {
                foreach (Command command in GetComponentsInChildren<Command>(true)) command.OnReset();
            }
            if (resetVariables)
            {
                foreach (Variable v in variables)
                {
                    if (v != null) v.OnReset();
                }
            }
        }

        /// <summary>The game's own addition: the flowchart's ID in the I2 Fungus language source.</summary>
        public virtual string GetI2LocID() => string.IsNullOrEmpty(localizationId) ? name : localizationId;

        // ---- variables ----

        public virtual Variable GetVariable(string key)
        {
            foreach (Variable v in variables)
            {
                if (v != null && v.Key == key) return v;
            }
            return null;
        }

        T GetValue<T>(string key)
        {
            if (GetVariable(key) is VariableBase<T> v) return v.Value;
            Debug.LogWarning($"Variable '{key}' of type {typeof(T).Name} not found in flowchart '{name}'");
            return default;
        }

        void SetValue<T>(string key, T value)
        {
            if (GetVariable(key) is VariableBase<T> v) v.Value = value;
            else Debug.LogWarning($"Variable '{key}' of type {typeof(T).Name} not found in flowchart '{name}'");
        }

        public virtual bool GetBooleanVariable(string key) => GetValue<bool>(key);
        public virtual void SetBooleanVariable(string key, bool value) => SetValue(key, value);
        public virtual int GetIntegerVariable(string key) => GetValue<int>(key);
        public virtual void SetIntegerVariable(string key, int value) => SetValue(key, value);

        /// <summary>Replaces each {$Key} with the value of that variable: this flowchart's own, else
        /// a public one of another flowchart. Unknown keys are left as they are.</summary>
        public virtual string SubstituteVariables(string input)
        {
            if (string.IsNullOrEmpty(input)) return input ?? "";
            return variableToken.Replace(input, m =>
            {
                string key = m.Groups[1].Value;
                Variable v = GetVariable(key);
                if (v == null)
                {
                    foreach (Flowchart other in FindObjectsOfType<Flowchart>())
                    {
                        Variable found = other.GetVariable(key);
                        if (found != null && found.Scope != VariableScope.Private) { v = found; break; }
                    }
                }
                return v != null ? v.ToString() : m.Value;
            });
        }
    }

    /// <summary>Starts its block when a message with its name is broadcast.</summary>
    public class MessageReceived : MonoBehaviour
    {
        public string message = "";
        public Block block;

        /// <summary>True if this handler listens for the message (its block is then started,
        /// unless it is already running).</summary>
        public virtual bool OnSendFungusMessage(string messageName)
        {
            if (messageName != message || block == null) return false;
            if (!block.IsExecuting()) block.Execute();
            return true;
        }
    }
}
