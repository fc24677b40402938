/*
 * Runs a picture-comic scene. It loads page sprites and a hint text from Resources for the system
 * language, falling back to a Default folder, and fades the first page in from black. The player
 * pages through with UI buttons or keys. Input only sets a pending command, and each frame Update
 * refreshes the button labels, reads keys, then runs that command. A handler may reset the command
 * to None, turn it into another command for the next frame, or load the previous or next scene.
 * Paging before the first page becomes Back, and paging past the last page becomes Skip.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace ComixController
{
    public class ComixController : MonoBehaviour
    {
        public string comixName;
        public Color buttonColor;
        public Color buttonTextColor;
        public Color hintTextColor;
        public string previousSceneName;
        public string nextSceneName;
        /// <summary>
        /// When false, the Back button is hidden and Back commands are dropped to None, including
        /// paging left from the first page.
        /// </summary>
        public bool allowMoveBack = true;

        Image page;
        /// <summary>
        /// Each holds a button's GameObject, Image and Text, filled by LoadButtonByGameObjectName.
        /// </summary>
        ComixControllerButton left, right, back, skip;
        Text hint;
        Sprite[] pages = null;
        /// <summary>
        /// The labels read from the scene at start, put back whenever the left or right button is
        /// not at the first or last page.
        /// </summary>
        string leftButtonText, rightButtonText;
        int currentSprite;
        /// <summary>
        /// The pending action, set by input or by handlers and run in Update. It stays set until a
        /// handler replaces it.
        /// </summary>
        ComixControllerCommands currentCommand;

        void Start()
        {
            // The checks only log and pause the editor with Debug.Break, so Start carries on
            // afterwards.
            CheckPublicFieldsValidity();

            page = GameObject.Find("Page").GetComponent<Image>();
            hint = GameObject.Find("Hint").GetComponent<Text>();
            // This must follow the lookup of hint, since it colors hint; LoadHint writes to hint
            // too.
            InitializeInterface();
            LoadComixPages();
            LoadHint();
            
            // The page starts black, and Update brightens it by 0.01 per frame, reaching full
            // brightness after about 100 frames.
            page.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
            hint.enabled = false;

            // currentSprite is still 0 here, so the first loaded page is shown; this index needs
            // at least one sprite to have loaded.
            page.sprite = pages[currentSprite];
        }

        void CheckPublicFieldsValidity()
        {
            // Only an empty string is caught here; a null name passes this check.
            if (comixName == string.Empty)
            {
                Debug.LogError(gameObject.name + " ComixController: comix name was not set in Inspector.");
                Debug.Break();
            }
            if (previousSceneName == string.Empty)
            {
                Debug.LogError(gameObject.name + " ComixController: previous scene name was not set in Inspector.");
                Debug.Break();
            }
            if (nextSceneName == string.Empty)
            {
                Debug.LogError(gameObject.name + " ComixController: next scene name was not set in Inspector.");
                Debug.Break();
            }
        }

        /// <summary>
        /// Expects one object named _name carrying an Image and another named _name + " Text"
        /// carrying a Text, for example "Left Button" and "Left Button Text".
        /// </summary>
        ComixControllerButton LoadButtonByGameObjectName(string _name)
        {
            ComixControllerButton b = default(ComixControllerButton);
            b.buttonObject = GameObject.Find(_name);
            b.imageComponent = b.buttonObject.GetComponent<Image>();

            b.textComponent = GameObject.Find(_name + " Text").GetComponent<Text>();

            return b;
        }

        void InitializeInterface()
        {
            left = LoadButtonByGameObjectName("Left Button");
            right = LoadButtonByGameObjectName("Right Button");
            back = LoadButtonByGameObjectName("Back Button");
            skip = LoadButtonByGameObjectName("Skip Button");

            left.imageComponent.color = buttonColor;
            right.imageComponent.color = buttonColor;
            back.imageComponent.color = buttonColor;
            skip.imageComponent.color = buttonColor;

            left.textComponent.color = buttonTextColor;
            right.textComponent.color = buttonTextColor;
            back.textComponent.color = buttonTextColor;
            skip.textComponent.color = buttonTextColor;

            hint.color = hintTextColor;

            leftButtonText = left.textComponent.text;
            rightButtonText = right.textComponent.text;
        }

        void LoadComixPages()
        {
            //Try to load comic for system language 
            string pagesPath = "Comix/" + comixName + "/" + Application.systemLanguage.ToString();
            // Loads every Sprite under Resources/Comix/<comixName>/<system language>, for example
            // Comix/Intro/English.
            pages = Resources.LoadAll(pagesPath, typeof(Sprite)).Cast<Sprite>().ToArray();

            if (pages.Length == 0) //No comic for system langage
            {
                Debug.LogWarning(gameObject.name + " ComixController: unable to find translation for system language, loading pages for default language.");

                //Try to load comic for default language
                pagesPath = "Comix/" + comixName + "/Default";
                pages = Resources.LoadAll(pagesPath, typeof(Sprite)).Cast<Sprite>().ToArray();

                // Debug.Break only pauses, so pages stays empty and Start then indexes into it.
                if (pages.Length == 0) //No comic which default language
                {
                    Debug.LogError(gameObject.name + " ComixController: unable to find pages for default comix language.");
                    Debug.Break();
                }
            }
        }

        void LoadHint()
        {
            //Try to load hint for system language 
            string hintPath = "Comix/" + comixName + "/" + Application.systemLanguage.ToString();
            // Reads the same folders as the pages, and only the first TextAsset found becomes the
            // hint.
            TextAsset[] hintTextAssets = Resources.LoadAll(hintPath, typeof(TextAsset)).Cast<TextAsset>().ToArray();

            if (hintTextAssets.Length == 0) //No hint for system langage
            {
                Debug.LogWarning(gameObject.name + " ComixController: unable to find translation for system language, loading hints for default language.");

                //Try to load hint for default language
                hintPath = "Comix/" + comixName + "/Default";
                hintTextAssets = Resources.LoadAll(hintPath, typeof(TextAsset)).Cast<TextAsset>().ToArray();

                if (hintTextAssets.Length == 0) //No hint which default language
                {
                    Debug.LogError(gameObject.name + " ComixController: unable to find hints for default comix language.");
                    Debug.Break();
                }
            }

            // Taking element 0 requires that one of the two folders held a TextAsset.
            hint.text = hintTextAssets[0].text;
        }

        void Update()
        {
            // The fade step is per frame, not per second: at 60 fps it takes about 1.7 s.
            if (page.color.r < 1.0f)
            {
                float pageColor = page.color.r + 0.01f;
                page.color = new Color(pageColor, pageColor, pageColor, 1.0f);
            }

            // The order matters. Labels match the current page, input sets the command, and it
            // runs in the same frame.
            RefreshButtons();
            ProcessInput();
            ExecuteCommands();
        }

        public void RefreshButtons()
        {
            if (!allowMoveBack)
            {
                back.buttonObject.SetActive(false);
            }
            else
            {
                back.buttonObject.SetActive(true);
            }

            // On the first page the left button borrows the back button's label, because Previous
            // there becomes Back. Likewise the last page shows the skip label on the right,
            // because Next there becomes Skip.
            if (currentSprite == 0)
            {
                left.textComponent.text = back.textComponent.text;
            }
            else
            {
                left.textComponent.text = leftButtonText;
            }

            // With a single page, both end cases apply at once.
            if (currentSprite == pages.Length - 1)
            {
                right.textComponent.text = skip.textComponent.text;
            }
            else
            {
                right.textComponent.text = rightButtonText;
            }
        }

        public void ProcessInput()
        {
            // Any held key or mouse button other than a fresh press of the four mapped keys
            // requests the hint. That includes a mapped key held beyond its first frame, where
            // GetKeyDown is false.
            if (Input.anyKey)
            {
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    OnRightButton();
                }
                else if (Input.GetKeyDown(KeyCode.Backspace))
                {
                    OnLeftButton();
                }
                else if (Input.GetKeyDown(KeyCode.Return))
                {
                    OnSkipButton();
                }
                else if (Input.GetKeyDown(KeyCode.Escape))
                {
                    OnBackButton();
                }
                else
                {
                    currentCommand = ComixControllerCommands.ShowHint;
                }
            }
        }

        void ExecuteCommands()
        {
            // At an end of the comic, Previous and Next only switch the command, so the resulting
            // Back or Skip runs on the following frame.
            switch(currentCommand)
            {
                case ComixControllerCommands.None:
                    OnCommandNone();
                    break;
                case ComixControllerCommands.Back:
                    OnCommandBack();
                    break;
                case ComixControllerCommands.Previous:
                    OnCommandPrevious();
                    break;
                case ComixControllerCommands.Next:
                    OnCommandNext();
                    break;
                case ComixControllerCommands.Skip:
                    OnCommandSkip();
                    break;
                case ComixControllerCommands.ShowHint:
                    OnCommandShowHint();
                    break;
            }
        }

        void OnCommandNone()
        {
            // None runs every idle frame, so a shown hint is hidden again one frame later unless
            // input requests it again.
            hint.enabled = false;
        }

        void OnCommandBack()
        {
            // With back disallowed, the command is dropped, so the left button on page 0 does
            // nothing.
            if (allowMoveBack)
            {
                // All buttons and the hint are hidden before the previous scene loads.
                left.buttonObject.SetActive(false);
                right.buttonObject.SetActive(false);
                back.buttonObject.SetActive(false);
                skip.buttonObject.SetActive(false);
                hint.enabled = false;

                SceneManager.LoadScene(previousSceneName);
            }
            else
            {
                currentCommand = ComixControllerCommands.None;
            }
        }

        void OnCommandPrevious()
        {
            // At page 0, Previous turns into Back instead of moving.
            if (currentSprite > 0)
            {
                currentSprite--;
                page.sprite = pages[currentSprite];
                currentCommand = ComixControllerCommands.None;
            }
            else
            {
                currentCommand = ComixControllerCommands.Back;
            }
        }

        void OnCommandNext()
        {
            // On the last page, Next turns into Skip; for example, with 5 pages the change happens
            // at index 4.
            if (currentSprite < pages.Length - 1)
            {
                currentSprite++;
                page.sprite = pages[currentSprite];
                currentCommand = ComixControllerCommands.None;
            }
            else
            {
                currentCommand = ComixControllerCommands.Skip;
            }
        }

        /// <summary>
        /// Skip does not check allowMoveBack and does not reset currentCommand; it always loads
        /// nextSceneName.
        /// </summary>
        void OnCommandSkip()
        {
            left.buttonObject.SetActive(false);
            right.buttonObject.SetActive(false);
            back.buttonObject.SetActive(false);
            skip.buttonObject.SetActive(false);
            hint.enabled = false;

            SceneManager.LoadScene(nextSceneName);
        }

        void OnCommandShowHint()
        {
            // The hint is shown only on Android and iPhone players; elsewhere this command just
            // clears itself.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                hint.enabled = true;
            }

            currentCommand = ComixControllerCommands.None;
        }

        /// <summary>
        /// Each button handler only queues a command, and Update performs it.
        /// </summary>
        public void OnLeftButton()
        {
            currentCommand = ComixControllerCommands.Previous;
        }

        public void OnRightButton()
        {
            currentCommand = ComixControllerCommands.Next;
        }

        public void OnBackButton()
        {
            currentCommand = ComixControllerCommands.Back;
        } 

        public void OnSkipButton()
        {
            currentCommand = ComixControllerCommands.Skip;
        }
    }
}
