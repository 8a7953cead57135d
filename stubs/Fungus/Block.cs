// Stand-in for Fungus: a block, a named list of commands run in order. A component on the
// flowchart's object; its commands are components on that object too.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fungus
{
    public class Block : MonoBehaviour
    {
        public string blockName = "New Block";
        public List<Command> commandList = new List<Command>();

        int activeIndex = -1;
        Action onComplete;

        public virtual string BlockName { get => blockName; set => blockName = value; }

        public virtual Command ActiveCommand => activeIndex >= 0 && activeIndex < commandList.Count ? commandList[activeIndex] : null;

        public virtual bool IsExecuting() => activeIndex >= 0;

        public virtual Flowchart GetFlowchart() => GetComponentInParent<Flowchart>();

        /// <summary>For code that builds a flowchart: adds a command of type T to the end.</summary>
        public T AddCommand<T>() where T : Command
        {
            T command = gameObject.AddComponent<T>();
            command.ParentBlock = this;
            commandList.Add(command);
            Flowchart flowchart = GetFlowchart();
            if (flowchart != null) flowchart.AssignItemIds();
            return command;
        }

        protected virtual void Awake()
        {
            foreach (Command command in commandList)
            {
                if (command != null) command.ParentBlock = this;
            }
        }

        /// <summary>Starts at the given command; false if the block is already running.</summary>
        public virtual bool Execute(int commandIndex = 0, Action onComplete = null)
        {
            if (IsExecuting())
            {
                Debug.LogWarning($"Block '{BlockName}' is already executing");
                return false;
            }
            this.onComplete = onComplete;
            RunFrom(commandIndex);
            return true;
        }

        /// <summary>Stops the block; the running command's later Continue is ignored.</summary>
        public virtual void Stop()
        {
            activeIndex = -1;
            onComplete = null;
        }

        internal void CommandDone(Command command)
        {
            if (ActiveCommand == command) RunFrom(activeIndex + 1);
        }

        void RunFrom(int index)
        {
            while (index < commandList.Count && (commandList[index] == null || !commandList[index].enabled)) index++;
            if (index >= commandList.Count)
            {
                Action done = onComplete;
                Stop();
                done?.Invoke();
                return;
            }
            activeIndex = index;
            Command command = commandList[index];
            command.ParentBlock = this;
            try
            {
                command.OnEnter();
            }
            catch (Exception e)
            {
                Engine.LogException(e);
                if (ActiveCommand == command) Stop();
            }
        }
    }
}
