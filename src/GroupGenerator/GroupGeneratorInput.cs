/*
 * Turns mouse input and UI button calls into edits of the group editor. In Single state, a held
 * left button adds the cell under the pointer and a held right button removes it. In List state, a
 * left click picks the displayed group nearest the pointer and loads it. The button handlers save
 * the current group, switch between single and list views, and delete a saved group from the file.
 * Each handled left-button action locks input for half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GroupGenerator
{
    public class GroupGeneratorInput : MonoBehaviour
    {
        public enum EditorState
        {
            Single,
            List
        }
        /// <summary>
        /// World size of one cell; world positions are divided by it and rounded to get a grid
        /// index.
        /// </summary>
        private Vector2 nodeSize = new Vector2(1, 1);
        /// <summary>
        /// Cleared for 0.5 s by EDelay after each handled left-button action, which throttles
        /// held-button adds and list picks.
        /// </summary>
        private bool takeInput = true;

        [SerializeField]
        private GroupGenerator groupGenerator;
        [SerializeField]
        private GroupList groupList;
        [SerializeField]
        private Text buttonTextList;

        private EditorState currentState;

        private void Update()
        {
            Vector2 mousePosWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            if (Input.GetMouseButton(0))
            {
                HandleLMBInput(mousePosWorld);
            }
            else if (Input.GetMouseButton(1))
            {
                HandleRMBInput(mousePosWorld);
            }
        }

        /// <summary>
        /// Rounds to the nearest cell: with size 1, world (3.4, 6.6) gives index (3, 7), matching
        /// nodes drawn at world (i, j).
        /// </summary>
        public Vector2 WorldToNodePosIndex(Vector2 worldPos)
        {
            Vector2 indexDiv = new Vector2()
            {
                x = Mathf.Round(worldPos.x / nodeSize.x),
                y = Mathf.Round(worldPos.y / nodeSize.y)
            };

            return indexDiv;
        }

        public void HandleLMBInput(Vector2 mousePosWorld)
        {
            if (!takeInput) 
            {
                return;
            }

            // Pointer positions over UI elements are ignored, so pressing a button does not also
            // edit the grid.
            if (EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }

            Vector2 posIndexDiv = WorldToNodePosIndex(mousePosWorld);

            if (currentState == EditorState.Single)
            {
                AddNode((int)posIndexDiv.x, (int)posIndexDiv.y);
            }
            else if (currentState == EditorState.List)
            {
                // Group nodes sit around (size/2, size/2) relative to their parent, so subtracting
                // half the size lets the pointer be compared with parent positions; for size 11
                // the shift is -5.5.
                posIndexDiv += new Vector2(-groupGenerator.MaxGroupSize / 2f, -groupGenerator.MaxGroupSize / 2f);
                GroupModel tempGroupModel = groupList.SelectClosest(posIndexDiv);

                // A null result means no groups are listed, and the view then stays in List state;
                // on a hit, the button text returns to "List" for the next switch.
                if (tempGroupModel != null)
                {
                    groupList.ClearAll();
                    groupGenerator.LoadLevel(tempGroupModel);
                    Zoom(7);
                    currentState = EditorState.Single;
                    buttonTextList.text = "List";
                }
            }
            // Reached in both states, so even a list click that finds no group locks input.
            Delay();
        }

        public void HandleRMBInput(Vector2 mousePosWorld)
        {
            if (!takeInput)
            {
                return;
            }

            if (EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }

            Vector2 posIndexDiv = WorldToNodePosIndex(mousePosWorld);

            if (currentState == EditorState.Single)
            {
                // The right button has no Delay, so a held right button removes cells on every
                // frame.
                RemoveNode((int)posIndexDiv.x, (int)posIndexDiv.y);
            }
        }

        IEnumerator EDelay()
        {
            takeInput = false;
            yield return new WaitForSeconds(0.5f);
            takeInput = true;
        }

        void Delay()
        {
            StartCoroutine(EDelay());
        }

        private void AddNode(int x, int y)
        {
            groupGenerator.InputAddNode(x, y);
        }

        private void RemoveNode(int x, int y)
        {
            groupGenerator.InputRemoveNode(x, y);
        }

        /// <summary>
        /// Skips saving when nothing changed since the last save or load; otherwise SaveGroup
        /// appends a New group or replaces an Edited one by ID, and the state becomes Saved.
        /// </summary>
        public void CanvasSave()
        {
            if (groupGenerator.State != GroupGenerator.GroupState.Saved)
            {
                FileManager.SaveGroup(groupGenerator.GenerateToModel(), groupGenerator.State);
                Debug.Log("Group saved!");
                groupGenerator.Saved();
            }
        }

        /// <summary>
        /// The button text names the view the next press switches to. Entering List clears the
        /// edited group and zooms out to orthographic size 35; leaving it clears the list and zooms
        /// to 7.
        /// </summary>
        public void CanvasSwitchState()
        {
            if (currentState == EditorState.Single)
            {
                currentState = EditorState.List;
                buttonTextList.text = "Single";
                groupGenerator.Clear();
                groupList.ListAll();
                Zoom(35);
            }
            else if (currentState == EditorState.List)
            {
                currentState = EditorState.Single;
                buttonTextList.text = "List";
                groupList.ClearAll();
                Zoom(7);
            }
        }

        /// <summary>
        /// Acts only in Single view. A New group exists only in the scene, so it is just cleared; a
        /// Saved or Edited group is removed from the file by its ID while its nodes stay on screen.
        /// </summary>
        public void CanvasDelete()
        {
            if (currentState == EditorState.Single)
            {
                if (groupGenerator.State == GroupGenerator.GroupState.New)
                {
                    groupGenerator.Clear();
                }
                else if (groupGenerator.State == GroupGenerator.GroupState.Saved || groupGenerator.State == GroupGenerator.GroupState.Edited)
                {
                    GroupModel model = groupGenerator.GenerateToModel();
                    if (FileManager.DeleteGroup(model))
                    {
                        Debug.Log($"Deleted ID: {model.ID}");
                    }
                }
            }
        }

        /// <summary>
        /// Orthographic size is half the view height in world units, so 7 shows about 14 cells
        /// vertically.
        /// </summary>
        private void Zoom(int zoom)
        {
            Camera.main.orthographicSize = zoom;
        }
    }
}
