/*
 * References the title, body and image widgets that WorkroomCloseupSpawner fills.
 */
using PRIBEVAN;
using TMPro;
using UnityEngine.UI;

    public class WorkroomCloseupInfo : ManagedBehaviour
    {
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI BodyText;
        public Image DisplayImage;
    }
