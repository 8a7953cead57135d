/*
 * Runs a designer-built list of effects when the player uses this object with the interact key.
 * Each Interaction entry carries fields for every effect kind, and checkInteract reads only the
 * fields that match its interactType. It then forwards them to Animator.Play or to a Fungus
 * message broadcast. Interact calls a single entry directly; longer lists run through the sequence
 * coroutine, where waitTillFinished adds a fixed delay between steps.
 */
using System;
using System.Collections.Generic;
using Fungus;
using UnityEngine;

namespace com.alvaren.asftu
{
    [Serializable]
    public class itrAnimation : ScriptableObject
    {
        public Animator ObjectAnim;
        public string animState;
    }

    [Serializable]
    public class itrDialog : ScriptableObject
    {
        public string fungusMessage;

    }

    [Serializable]
    public class itrMove : ScriptableObject
    {
        public Transform objectTransform;
        public Vector2 moveTo;
        public float time;
    }

    [Serializable]
    public class itrSceneMove
    {
        public string sceneName;
        public SpriteRenderer fader;
        public float FadeTime = 2f;
    }

    /// <summary>
    /// Flat record for one step: only the field group selected by interactType is read, and the
    /// other groups are ignored.
    /// </summary>
    [Serializable]
    public class Interaction
    {
        public enum InteractEffect
        {
            CallDialog,
            Animation,
            MoveTo,
            moveScene
        };

        public InteractEffect interactType;

        //For Animation
        public Animator ObjectAnim;
        public string animState;


        //For Speaker
        public string fungusMessage;


        //For Moving
        public Transform objectTransform;
        public Vector2 moveTo;
        public float time;

        //For Move Scene

        public string sceneName;
        public SpriteRenderer fader;
        public float FadeTime = 2f;

        /// <summary>
        /// When set, the sequence coroutine pauses customWaitTime seconds after this step before
        /// the next one starts. This is a fixed delay, not a wait for the effect to finish, and it
        /// has no effect when the list holds a single entry.
        /// </summary>
        public bool waitTillFinished;
        public float customWaitTime;
    }

    public class Interactable : InteractableObject
    {
        public List<Interaction> listInteract;

        public override InteractionTriggerType TriggerType => InteractionTriggerType.Key;

        private void AddNew()
        {
            listInteract.Add(new Interaction());
        }

        private void Remove(int index)
        {
            listInteract.RemoveAt(index);
        }

        public override void Interact()
        {
            // Expects at least one entry, because an empty list reaches listInteract[0] and
            // throws. Calling Interact again while a sequence is running starts a second coroutine
            // next to the first.
            if (listInteract.Count > 1)
                StartCoroutine(sequence());
            else
            {
                checkInteract(listInteract[0].interactType, 0);
            }
        }
        /// <summary>
        /// Steps without waitTillFinished fire in the same frame as the step after them. Example:
        /// with three entries where only the second waits 1.5 s, the first and second start
        /// together and the third starts 1.5 s later.
        /// </summary>
        System.Collections.IEnumerator sequence()
        {
            for (int i = 0; i < listInteract.Count; i++)
            {
                checkInteract(listInteract[i].interactType, i);
                if (listInteract[i].waitTillFinished)
                {
                    yield return new WaitForSeconds(listInteract[i].customWaitTime);
                }
            }
        }

        /// <summary>
        /// The index is passed alongside the type so that each case can read its own fields from
        /// the same entry.
        /// </summary>
        private void checkInteract(Interaction.InteractEffect typeInteract, int index)
        {
            switch (typeInteract)
            {
                case Interaction.InteractEffect.Animation:
                    interactingAnimation(listInteract[index].ObjectAnim, listInteract[index].animState);
                    break;
                case Interaction.InteractEffect.CallDialog:
                    interactingDialog(listInteract[index].fungusMessage);
                    break;
                case Interaction.InteractEffect.MoveTo:
                    interactingMove();
                    break;
                default:
                    break;
            }
        }

        private void interactingAnimation(Animator objAnim, string state)
        {
            objAnim.Play(state);
        }

        private void interactingDialog(string message)
        {
            Flowchart.BroadcastFungusMessage(message);
        }

        private void interactingMove()
        {
        }
    }
}
