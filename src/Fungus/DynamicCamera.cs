/*
 * Fungus commands that move or zoom the camera with DOTween and switch DynamicCamera's following
 * of the player. The move commands first turn followPlayer off or set it from their own field, and
 * only then start the tween. Each command either continues its block at once or, with
 * waitForCompletion, only from the tween's completion callback. CameraCenterToObjects aims at the
 * midpoint of the listed transforms' extent on each chosen axis, keeping the camera's current
 * value on the other axis.
 */
using System.Collections.Generic;
using UnityEngine;
using Fungus;
using DG.Tweening;
using Cinemachine;
using com.alvaren.asftu;

namespace Fungus
{
	[CommandInfo("Space Singleton", 
                 "CameraCenterToObjects", 
                 "CameraCenterToObjects")]
	public class CameraCenterToObjects : Command
    {
        /// <summary>
        /// Starts with one empty slot; the first entry is read without a null check, so it must be
        /// assigned whenever an axis is targeted.
        /// </summary>
        public Transform[] objects = new Transform[1];
        public bool includePlayerPosition = false;

        public bool targetAxisX = true;
        public bool targetAxisY = false;

        public Vector2 offset;
        public float duration;
        public Ease ease = Ease.Linear;
        public bool waitForCompletion;

		public override void OnEnter()
        {
            Vector3 _temp = new Vector3();
            Vector3 _cameraPos = Camera.main.transform.position;

            // Copied into a list so the player can be appended without changing the serialized
            // array.
            List<Transform> _pos = new List<Transform>(objects);

            if (includePlayerPosition)
            {
                // Appended at the end, so the player is never the seed entry _pos[0].
                _pos.Add(PlayerController.instance.transform);
            }


            if (targetAxisX)
            {
                // The first entry seeds both min and max; null entries after it are skipped.
                float min = _pos[0].transform.position.x;

                float max = min;
                for (int i = 1; i < _pos.Count; i++)
                {
                    Transform item = _pos[i];
                    if (item != null)
                    {
                        float x = item.transform.position.x;
                        if (x < min)
                        {
                            min = x;
                        }
                        if (x > max)
                        {
                            max = x;
                        }
                    }
                }
                // Centers on the middle of the range, not the average; e.g. x values 2, 3 and 10
                // give (2 + 10) / 2 = 6.
                _temp.x = (min + max) * 0.5f;
            }
            else
            {
                _temp.x = _cameraPos.x;
            }

            if (targetAxisY)
            {
                float min = _pos[0].transform.position.y;

                float max = min;
                for (int i = 1; i < _pos.Count; i++)
                {
                    Transform item = _pos[i];
                    if (item != null)
                    {
                        float y = item.transform.position.y;
                        if (y < min)
                        {
                            min = y;
                        }
                        if (y > max)
                        {
                            max = y;
                        }
                    }
                }
                _temp.y = (min + max) * 0.5f;
            }
            else
            {
                // An untargeted axis keeps the camera's current value, and the offset is still
                // added to it below.
                _temp.y = _cameraPos.y;
            }

            // The camera keeps its z; the two-dimensional offset adds nothing to it.
            _temp.z = _cameraPos.z;

            _temp += (Vector3)offset;

            // Following is turned off before the tween starts, and this command never turns it
            // back on.
            DynamicCamera.instance.followPlayer = false;

            // With waitForCompletion the block resumes only from OnComplete, which DOTween does
            // not call for a tween killed before finishing.
            if (waitForCompletion)
                Camera.main.transform.DOMove(_temp, duration).SetEase(ease).OnComplete(() => Continue());
            else
            {
                Camera.main.transform.DOMove(_temp, duration).SetEase(ease);
                Continue();
            }
		}

        /// <summary>
        /// Lists each slot's name, or null for empty slots, after a fixed player label when the
        /// player is included.
        /// </summary>
        public override string GetSummary()
        {
            var _temp = "To";
            if (includePlayerPosition)
            {
                _temp += " Atma";
            }


            for (int i = 0; i < objects.Length; i++)
            {
                Transform item = objects[i];

                if (item == null)
                {
                    _temp += " null";
                }
                else
                {
                    _temp += " " + item.name;
                }
            }
            return _temp;
        }

        public override Color GetButtonColor()
        {
            return base.GetButtonColor();
        }

    }


    [CommandInfo("Space Singleton", 
                 "CameraCenterToPlayerImmediately", 
                 "CameraCenterToPlayerImmediately")]
	public class CameraCenterToPlayerImmediately : Command
    {
        public override void OnEnter()
        {
            // Delegates to DynamicCamera and continues immediately.
            DynamicCamera.instance.CenterCameraToPlayerImmediately();
            Continue();
        }
    }

    [CommandInfo("Space Singleton", 
                 "Camera Follow Player", 
                 "Set Camera follow or not")]
    public class CameraFollowPlayer : Command
    {
        public bool followPlayer;

        public override void OnEnter()
        {
            // Copies the field straight to DynamicCamera; the summary shows it as True or False.
            DynamicCamera.instance.followPlayer = followPlayer;
            Continue();
        }

        public override string GetSummary()
        {
            return followPlayer.ToString();
        }

        public override Color GetButtonColor()
        {
            return base.GetButtonColor();
        }
    }

    [CommandInfo("Space Singleton", 
                 "Move Camera", 
                 "Tween Move For Camera")]
    public class CameraFungus : Command
    {
        public Vector2 position;
        public float duration;
        public Ease ease = Ease.Linear;
        public bool waitForCompletion;

        public bool followPlayer;

        public override void OnEnter()
        {
            // Written to DynamicCamera before the tween starts.
            DynamicCamera.instance.followPlayer = followPlayer;

            Vector3 newPos = position;
            // z is fixed at -10 whatever the camera's current depth.
            newPos.z = -10;

            if (waitForCompletion)
                Camera.main.transform.DOMove(newPos, duration).SetEase(ease).OnComplete(() => Continue());
            else
            {
                Camera.main.transform.DOMove(newPos, duration).SetEase(ease);
                Continue();
            }
		}

        public override string GetSummary()
        {
            return "To " + position.x + ", " + position.y + " for " + duration + "s using " + ease.ToString();
        }

        public override Color GetButtonColor()
        {
            return base.GetButtonColor();
        }

    }

    [CommandInfo("Space Singleton", 
                 "Zoom Camera", 
                 "Zoom For Camera")]
    public class CameraSize : Command
    {
        public float size;
        public float duration;
        public Ease ease = Ease.Linear;
        public bool waitForCompletion;

        public override void OnEnter()
        {
            // Zooms the Camera on DynamicCamera's object, while the move commands tween
            // Camera.main; size is the orthographic size, and followPlayer is left unchanged.
            Camera _camera = DynamicCamera.instance.GetComponent<Camera>();

            if (waitForCompletion)
                _camera.DOOrthoSize(size, duration).SetEase(ease).OnComplete(() => Continue());
            else
            {
                _camera.DOOrthoSize(size, duration).SetEase(ease);
                Continue();
            }
		}

        public override string GetSummary()
        {
            return "Zoom To " + size + " for " + duration + "s using " + ease.ToString();
        }

        public override Color GetButtonColor()
        {
            return base.GetButtonColor();
        }

    }

    [CommandInfo("Space Singleton", 
                 "MoveCameraX", 
                 "MoveCameraX")]
    public class MoveCameraX : Command
    {
        public float position;
        public float duration;
        public Ease ease = Ease.Linear;
        public bool waitForCompletion;

        public bool followPlayer;

        public override void OnEnter()
        {
            DynamicCamera.instance.followPlayer = followPlayer;

            // Only x is tweened; y and z stay as they are.
            if (waitForCompletion)
                Camera.main.transform.DOMoveX(position, duration).SetEase(ease).OnComplete(() => Continue());
            else
            {
                Camera.main.transform.DOMoveX(position, duration).SetEase(ease);
                Continue();
            }
		}

        public override string GetSummary()
        {
            return "To " + position + " for " + duration + "s using " + ease.ToString();
        }

        public override Color GetButtonColor()
        {
            return base.GetButtonColor();
        }

    }
}
