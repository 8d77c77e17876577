/*
 * Links six popup lists to a SkinController found in the scene, and translates between the part
 * names shown in each list and the numeric indices the controller stores. Start fills each list
 * from the static name arrays and subscribes one change handler per list. SetSkin works the other
 * way: it loads a skin string into the controller, then selects the matching names. Every name
 * array starts with "none". For every part except the head, controller index -1 stands for "none",
 * so a list position is the index plus one. Start must run before SetSkin or any handler, because
 * it assigns MSkinController.
 */
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.MenuControl
{
    public class EditCharacterMenu : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Start from the object named chooseSkinCharacter, and null until then.
        /// </summary>
        [HideInInspector]
        public SkinController MSkinController;

        /// <summary>
        /// Holds the last string passed to SetSkin. GetSkin asks the controller instead, so after a
        /// part is changed in a list the two can differ.
        /// </summary>
        public string Skin;

        [HideInInspector]
        public static string[] headNames = new string[] {"none", "Bird", "Giraffe", "Rabbit"};
        /// <summary>
        /// A name's position in its array is the value the handlers compute. The head handler
        /// passes it as is, and the other five subtract one before calling the controller.
        /// </summary>
        [HideInInspector]
        public static string[] hatNames = new string[]
        {
            "none", "Baseball cap", "BlackWestern", "Bucket", "Chinese", "CowBoy",
            "Straw", "Wooden", "Traditional", "Sombrero", "Pilot"
        };
        [HideInInspector]
        public static string[] glassNames = new string[] { "none", "Black", "noodle", "Pearl", "Wooden" };
        [HideInInspector]
        public static string[] shirtNames = new string[] { "none", "Bow", "Coat", "KBearDevil", "Pearl" };
        [HideInInspector]
        public static string[] skirtNames = new string[] { "none", "Danish", "BlueDress", "Pearl", "Pink" };
        [HideInInspector]
        public static string[] bearNames = new string[] { "none", "dish towel", "three-point-apron", "Pearl", "small-apron" };

        public UIPopupList headPopupList;
        public UIPopupList hatPopupList;
        public UIPopupList glassPopupList;
        public UIPopupList bearPopupList;
        public UIPopupList shirtPopupList;
        public UIPopupList skirtPopupList;

        private void Start()
        {

            // Every other method depends on this lookup. If no object has this name, Find returns
            // null and the GetComponent call fails.
            MSkinController = GameObject.Find("chooseSkinCharacter").GetComponent<SkinController>();

            // ToList gives each popup list its own copy of the names, so changing a list's items
            // leaves the static arrays untouched.
            headPopupList.items = headNames.ToList();
            hatPopupList.items = hatNames.ToList();
            glassPopupList.items = glassNames.ToList();
            bearPopupList.items = bearNames.ToList();
            shirtPopupList.items = shirtNames.ToList();
            skirtPopupList.items = skirtNames.ToList();


            EventDelegate.Add(headPopupList.onChange, OnChangeHead);
            EventDelegate.Add(hatPopupList.onChange, OnChangeHat);
            EventDelegate.Add(glassPopupList.onChange, OnChangeGlass);
            EventDelegate.Add(bearPopupList.onChange, OnChangeBear);
            EventDelegate.Add(shirtPopupList.onChange, OnChangeShirt);
            EventDelegate.Add(skirtPopupList.onChange, OnChangeSkirt);
        }


        /// <summary>
        /// The controller parses the skin first, and then each list shows the name at the
        /// controller's new index. For example, Chat = 2 selects hatNames[3], "Bucket", and Chat =
        /// -1 selects "none". Chead is used without the offset.
        /// </summary>
        public void SetSkin(string skin)
        {
            Skin = skin;
            MSkinController.SetSkin(skin);

            headPopupList.value = EditCharacterMenu.headNames[MSkinController.Chead];
            hatPopupList.value = EditCharacterMenu.hatNames[MSkinController.Chat + 1];
            glassPopupList.value = EditCharacterMenu.glassNames[MSkinController.Cglass + 1];
            bearPopupList.value = EditCharacterMenu.bearNames[MSkinController.Cbear + 1];
            shirtPopupList.value = EditCharacterMenu.shirtNames[MSkinController.Cshirt + 1];
            skirtPopupList.value = EditCharacterMenu.skirtNames[MSkinController.Cskirt + 1];

        }
        /// <summary>
        /// Reads the controller's current skin, including any parts changed through the lists since
        /// SetSkin.
        /// </summary>
        public string GetSkin()
        {
            return MSkinController.GetSkin();
        }

        private void OnChangeHead()
        {
            var value = GetValue(headPopupList.value, headNames);
            // The head index is the list position itself, so "none" is sent as 0.
            MSkinController.SetHead(value);
        }
        private void OnChangeHat()
        {
            var value = GetValue(hatPopupList.value, hatNames);
            // Subtracting one undoes the +1 in SetSkin: "none" at position 0 becomes -1, and
            // "Bucket" at position 3 becomes 2.
            MSkinController.SetHat(value - 1);
        }
        private void OnChangeGlass()
        {
            var value = GetValue(glassPopupList.value, glassNames);
            MSkinController.SetGlass(value - 1);
        }
        private void OnChangeBear()
        {
            var value = GetValue(bearPopupList.value, bearNames);
            MSkinController.SetBear(value - 1);
        }
        private void OnChangeShirt()
        {
            var value = GetValue(shirtPopupList.value, shirtNames);
            MSkinController.SetShirt(value - 1);
        }
        private void OnChangeSkirt()
        {
            var value = GetValue(skirtPopupList.value, skirtNames);
            MSkinController.SetSkirt(value - 1);
        }

        /// <summary>
        /// Linear search with exact string equality that returns the first matching position. Text
        /// that matches no name returns 0, the same as "none".
        /// </summary>
        static int GetValue(string value, string[] names)
        {
            for (int i = 0; i < names.Length; i++)
            {
                if (value == names[i])
                {
                    return i;
                }
            }
            return 0;
        }
    }
}
