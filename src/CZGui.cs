    /*
     * Opens pop-up dialogs by instantiating a prefab named by one of the constants below. Each
     * prefab is looked up first in ResourcePreloader and then in Resources. Every show call
     * disables the pause menu, deactivates the dialog tracked in m_kCurrentlyShowingDialog and
     * tracks the new instance in its place. Dialogs can also be found or destroyed by name, with
     * or without the "(Clone)" suffix that Unity gives instances. The one CZGui is reached through
     * Instance, which searches the game engine's children and caches the result.
     */
    using UnityEngine;
    using System;
    
    public class CZGui : MonoBehaviour
    {
        /// <summary>
        /// These names serve both as resource keys for loading and as base names of the
        /// instantiated dialogs in the scene.
        /// </summary>
        public static string DIALOG_PREFABNAME_DEVELOPER_DIALOG = "DeveloperDialog";
        public static string DIALOG_PREFABNAME_FAILED_LEVEL = "FailedLevelDialog";
        public static string DIALOG_PREFABNAME_PAUSE_MENU = "PauseMenu";
        public static string DIALOG_PREFABNAME_INLEVEL_CLASSICUPSELL_FIRST_TEN_LEVELS = "MidSampleClassicPackUpsellDialog";
        public static string DIALOG_PREFABNAME_CHAPTER_MASTERY = "ChapterCompleteDialog";
        public static string DIALOG_PREFABNAME_FINAL_CHAPTER_MASTERY = "ChapterCompleteDialog_FinalChapter";
        public static string DIALOG_PREFABNAME_BLACK_SCRIM_DIALOG = "BlackScrimDialog";
        public static string DIALOG_PREFABNAME_SKIP_PURCHASES_DIALOG = "SkipPurchasesDialog";
        public static string DIALOG_PREFABNAME_SPRINT_PROMOTION_REWARD = "SprintPromotion";
        public static string DIALOG_PREFABNAME_CUSTOMER_SUPPORT_NOTIFICATION = "CustomerSupportPlayerItemRestoredDialog";
        public static string DIALOG_PREFABNAME_GET_SUPPORT_DIALOG = "CustomerSupportGetSupportDialog";
        
        /// <summary>
        /// Unity appends this suffix to the name of every instantiated object, so "PauseMenu"
        /// becomes "PauseMenu(Clone)".
        /// </summary>
        private static string CLONE_OBJECT_IDENTIFIER = "(Clone)";
        public static string DIALOG_PREFABNAME_SOCIAL_SHARING_DIALOG = "SocialSharingDialog";

        protected static CZGui m_kStaticInstance; // internal static singleton
        /// <summary>
        /// The one dialog that the next showDialogByPrefabName call will deactivate.
        /// </summary>
        protected GameObject m_kCurrentlyShowingDialog;
        public static event Action cameraFlashDone;

        public static CZGui Instance
        {
            get 
            {
                // Unity's overloaded null check also treats a destroyed component as null, so the
                // search runs again after the cached one is destroyed.
                if( m_kStaticInstance == null && ColorZenGameEngine.Instance != null )
                {
                    // find the singleton here
                    m_kStaticInstance =
                        ColorZenGameEngine.Instance.transform
                            .GetComponentInChildren<CZGui>();
                }
                return m_kStaticInstance;
            }
        }

        public GameObject CurrentlyShowingDialog
        {
            get { return m_kCurrentlyShowingDialog; }
            set { m_kCurrentlyShowingDialog = value; }
        }

        // Use this for initialization
        void Awake()
        {
        }

        // Use this for initialization
        void Start()
        {
        }

        void OnDestroy()
        {
        }

        public string getCurrentDialogBaseName()
        {
            // Returns an empty string when nothing is tracked, for example right after
            // showFailedLevelDialog clears the reference.
            if( m_kCurrentlyShowingDialog == null ) return string.Empty;
            return m_kCurrentlyShowingDialog.name.Replace( CLONE_OBJECT_IDENTIFIER, string.Empty );
        }
        
        public GameObject getDialogInSceneByName( string sGameObjectName )
        {
            // GameObject.Find only returns active objects, so a dialog deactivated by
            // hideCurrentlyShowingDialog is not found here.
            GameObject kGameObject = GameObject.Find( sGameObjectName );
            
            if( kGameObject == null ) // if we can't find the dialog by searching for its basename, then search for one that is "named + (Clone)"
            {
                // A dialog created by showDialogByPrefabName("PauseMenu") is found on this second
                // try as "PauseMenu(Clone)".
                kGameObject = GameObject.Find( sGameObjectName + CLONE_OBJECT_IDENTIFIER );
            }
            
            return kGameObject;
        }

        public void hideDialogByName( string sGameObjectName )
        {
            GameObject kGameObject = getDialogInSceneByName( sGameObjectName );

            if( kGameObject != null )
            {
                // Destruction takes effect at the end of the frame, and CurrentlyShowingDialog is
                // not cleared. If that reference pointed here, it compares as null afterwards.
                Destroy( kGameObject );
            }
        }
        
        public void hideCurrentlyShowingDialog()
        {
            if( CurrentlyShowingDialog != null )
            {
                // The dialog is only deactivated, not destroyed, so earlier instances stay in the
                // scene.
                CurrentlyShowingDialog.SetActive(false);
            }
        }

        public void showFailedLevelDialog()
        {
            showDialogByPrefabName( DIALOG_PREFABNAME_FAILED_LEVEL, false );
            
            // Force this so the back button returns you to the level not calling showFailedLevelDialog again.
            CurrentlyShowingDialog = null;
        }
        
        public void showSpecialFirstTenLevelsInLevelClassicUpSell()
        {
            showDialogByPrefabName( DIALOG_PREFABNAME_INLEVEL_CLASSICUPSELL_FIRST_TEN_LEVELS, false );
        }

        public void showDeveloperDialog()
        {
            showDialogByPrefabName( DIALOG_PREFABNAME_DEVELOPER_DIALOG, false );
        }

        public void showChapterMasteryDialog( bool bIsLastChapter = false )
        {
            // The stat is logged before either variant is shown.
            StatLogger.getInstance().logDialogShownChapterMastery();
            
            if (bIsLastChapter)
                showDialogByPrefabName(DIALOG_PREFABNAME_FINAL_CHAPTER_MASTERY, false);
            else
                showDialogByPrefabName(DIALOG_PREFABNAME_CHAPTER_MASTERY, false);
        }

        public void showSkipPurchasesDialog()
        {
            showDialogByPrefabName( DIALOG_PREFABNAME_SKIP_PURCHASES_DIALOG, false );
        }

        public void showSprintPromotionRewardDialog()
        {
            // Passing true adds a UIScreenOrientationManager to the new instance.
            showDialogByPrefabName( DIALOG_PREFABNAME_SPRINT_PROMOTION_REWARD, true );
        }

        public void showCustomerSupportNotification( bool levelsAwarded, int numSkipsAwarded )
        {
            bool addOrientationManager = false;
            
            // The orientation manager is added only when a ShapeManager exists in the scene.
            ShapeManager sMan = FindObjectOfType(typeof(ShapeManager)) as ShapeManager;
            if( sMan != null ) {
                addOrientationManager = true;
            }
            else {
                addOrientationManager = false;
            }
                
            GameObject customerSupportNotification = showDialogByPrefabName( DIALOG_PREFABNAME_CUSTOMER_SUPPORT_NOTIFICATION, addOrientationManager );
            // Passing true includes inactive children, so selection components under hidden
            // objects also receive the restore values.
            Component[] customerNotifications = customerSupportNotification.GetComponentsInChildren( typeof( CustomerSupportNotificationSelection ), true );

            foreach( CustomerSupportNotificationSelection notificationState in customerNotifications )
            {
                // Every selection component gets the same pair of values.
                notificationState.setRestoreTypeAndSkipsAmount( levelsAwarded, numSkipsAwarded );
            }
        }
        
        public void showCustomerSupportDialog()
        {
            showDialogByPrefabName( DIALOG_PREFABNAME_GET_SUPPORT_DIALOG );
        }

        public GameObject showDialogByPrefabName( string sGameObjectName, bool addOrientationManager = false )
        {
            // find the dialog to display
            UnityEngine.Object kPrefab = ResourcePreloader.GetResource( sGameObjectName );
            // This falls back to loading from a Resources folder under the same name when the
            // preloader has no cached copy.
            if( kPrefab == null ) kPrefab = Resources.Load( sGameObjectName );
            
            GameObject kGameObject = kPrefab as GameObject;
            // The pause menu is disabled before any dialog is created, whatever the dialog type.
            PauseMenuController.setPauseMenuEnabled(false);

            // first, hide the last dialog displayed
            hideCurrentlyShowingDialog();
            
            // display the dialog
            CurrentlyShowingDialog = Instantiate( kGameObject ) as GameObject;
            if( addOrientationManager && CurrentlyShowingDialog != null ) {
                CurrentlyShowingDialog.AddComponent<UIScreenOrientationManager>();
            }

            // The returned instance carries the "(Clone)" name that getDialogInSceneByName and
            // getCurrentDialogBaseName rely on.
            return CurrentlyShowingDialog;
        }
        
        public void showCameraFlash()
        {
            // The flash is loaded and instantiated on every call. It is not stored in
            // CurrentlyShowingDialog, so it neither hides nor replaces the current dialog.
            Instantiate( Resources.Load( "FlashScrim", typeof(GameObject) ) );
        }
    }
