/*
 * Builds a modal message box from a prefab. Show instantiates the prefab, and SetUpButtons clones
 * a hidden template button once for each choice of the requested ButtonType. Each clone's click
 * handler passes its ClickResult to the caller's callback and then destroys the box, so one click
 * ends the dialog. Start makes sure an EventSystem exists so the cloned buttons can receive input.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Gokit
{   
    public class GoMessageBox : MonoBehaviour {

        /// <summary>
        /// Each value maps to a fixed run of buttons created in the order its name lists them, e.g.
        /// YesNoCancel yields Yes, then No, then Cancel.
        /// </summary>
        public enum ButtonType
        {
            OK,
            OKCancel,
            YesNo,
            YesNoCancel,
            RetryCancel,
            AbortRetryIgnore,
        }

        /// <summary>
        /// Each value is reported to the callback, and its name also becomes its button's label
        /// through ToString, e.g. ClickResult.OK shows "OK", so renaming a value changes the text
        /// on screen.
        /// </summary>
        public enum ClickResult
        {
            Yes,
            No,
            OK,
            Cancel,
            Abort,
            Retry,
            Ignore,
        }

        public Text Title;
        /// <summary>
        /// Template button: it is deactivated and only ever cloned into its own parent, never used
        /// directly.
        /// </summary>
        public GameObject BaseButton;

        /// <summary>
        /// Every button handler calls this after the callback, so the callback still runs while the
        /// box exists.
        /// </summary>
        public void Close() 
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// The callback is invoked from every handler without a null check, so it must be non-null.
        /// Calling this twice on one box adds a second set of buttons next to the first.
        /// </summary>
        public void SetUpButtons(ButtonType option, string title, System.Action<ClickResult> callback)
        {
            Title.text = title;

            switch( option ) 
            {
                case ButtonType.OK:
                    CreateButton(BaseButton, ClickResult.OK.ToString(), delegate()
                    {
                        callback(ClickResult.OK);
                        Close();
                    });

                    break;

                case ButtonType.OKCancel:
                    CreateButton(BaseButton, ClickResult.OK.ToString(), delegate()
                    {
                        callback(ClickResult.OK);
                        Close();
                    });


                    CreateButton(BaseButton, ClickResult.Cancel.ToString(), delegate()
                    {
                        callback(ClickResult.Cancel);
                        Close();
                    });

                    break;

                case ButtonType.YesNo:
                    CreateButton(BaseButton, ClickResult.Yes.ToString(), delegate()
                    {
                        callback(ClickResult.Yes);
                        Close();
                    });

                    CreateButton(BaseButton, ClickResult.No.ToString(), delegate()
                    {
                        callback(ClickResult.No);
                        Close();
                    });

                    break;

                case ButtonType.YesNoCancel:
                    CreateButton(BaseButton, ClickResult.Yes.ToString(), delegate()
                    {
                        callback(ClickResult.Yes);
                        Close();
                    });
                    
                    CreateButton(BaseButton, ClickResult.No.ToString(), delegate()
                    {
                        callback(ClickResult.No);
                        Close();
                    });
                    
                    CreateButton(BaseButton, ClickResult.Cancel.ToString(), delegate()
                    {
                        callback(ClickResult.Cancel);
                        Close();
                    });
                    break;

                case ButtonType.RetryCancel:
                    CreateButton(BaseButton, ClickResult.Retry.ToString(), delegate()
                    {
                        callback(ClickResult.Retry);
                        Close();
                    });
                    
                    CreateButton(BaseButton, ClickResult.Cancel.ToString(), delegate()
                    {
                        callback(ClickResult.Cancel);
                        Close();
                    });
                    break;

                case ButtonType.AbortRetryIgnore:
                    CreateButton(BaseButton, ClickResult.Abort.ToString(),delegate()
                    {
                        callback(ClickResult.Abort);
                        Close();
                    });
                    
                    CreateButton(BaseButton, ClickResult.Retry.ToString(), delegate()
                    {
                        callback(ClickResult.Retry);
                        Close();
                    });
                    
                    CreateButton(BaseButton, ClickResult.Ignore.ToString(), delegate()
                    {
                        callback(ClickResult.Ignore);
                        Close();
                    });
                    break;

                // Reached only for a value cast from an integer outside the defined ButtonType
                // values, and the box then gets no buttons.
                default:
                    Debug.LogError("Not Define Option:" + option);
                    break;
            }
        }

        /// <summary>
        /// A null template makes this return silently, so no button is created and the box cannot
        /// be closed by a click.
        /// </summary>
        void CreateButton(GameObject buttonToClone, string label, UnityAction target)
        {
            if (buttonToClone == null) return;
            
            // Hiding the template first keeps it from showing as an extra button. The clone copies
            // that inactive state, so it has to be activated explicitly.
            buttonToClone.SetActive(false);
            
            var button = Instantiate(buttonToClone);
            button.SetActive(true);
            button.name = "Button (" + label + ")";
            button.transform.SetParent(buttonToClone.transform.parent, false);
            button.GetComponentInChildren<Text>().text = label;
            
            button.GetComponent<Button>().onClick.AddListener(target);
        }

        /// <summary>
        /// Loads the prefab named GoMessageBox from a Resources folder. Renaming the instance drops
        /// Unity's "(Clone)" suffix.
        /// </summary>
        public static void Show(ButtonType type, string title, System.Action<ClickResult> callback) 
        {            
            var messageBox = Instantiate(Resources.Load<GameObject>("GoMessageBox")).GetComponent<GoMessageBox>();
            messageBox.transform.name = "GoMessageBox";
            messageBox.SetUpButtons(type, title, callback);        
        }

        /// <summary>
        /// UI buttons get no clicks unless an EventSystem is in the scene, so when none is current
        /// one is created with standalone and touch input modules.
        /// </summary>
        void Start()
        {
            EventSystem es = EventSystem.current;
            if (!es)
            {
                GameObject esGO = new GameObject();
                esGO.name = "EventSystem";
                esGO.AddComponent<EventSystem>();
                esGO.AddComponent<StandaloneInputModule>();
                esGO.AddComponent<TouchInputModule>();
            }
        }
    }
}
