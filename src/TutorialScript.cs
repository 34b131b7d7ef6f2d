/*
 * Scene singleton that builds tutorial dialogs. Each Show method opens a dialog through GetBase,
 * adds localized text blocks, usually placed after matching icons, and ends with FinalizeLayout.
 * ShowHelpList opens a menu whose buttons call those Show methods. The sprite fields are assigned
 * in the inspector and used only as dialog icons.
 */
using UnityEngine;

public class TutorialScript : SceneSingleton<TutorialScript>
{
    // Use this for initialization
    void Awake()
    {
        // Instance returns this object only after this Awake has stored it in mInstance.
        mInstance = this;
    }

    public static TutorialScript Instance
    {
        get
        {
            return (TutorialScript)mInstance;
        }
    }

    #region sprite icons

    /// <summary>
    /// Sprites shown next to tutorial text; iconTutorial marks every dialog header.
    /// </summary>
    public Sprite iconTutorial;
    public Sprite iconCrafting;
    public Sprite iconResearch;
    public Sprite iconFleet;
    public Sprite iconQuests;

    public Sprite iconItems;

    public Sprite iconGalaxy;
    public Sprite iconSystem;
    public Sprite iconPlanet;

    public Sprite iconDrones;
    public Sprite iconTroopers;

    public Sprite iconMetal;
    public Sprite iconCrystals;
    public Sprite iconAntimatter;
    public Sprite iconResearchResource;

    public Sprite iconKinetic;
    public Sprite iconPlasm;
    public Sprite iconExplosive;
    public Sprite iconLaser;
    public Sprite iconMorale;
    public Sprite iconFuel;

    public Sprite iconAttack;
    public Sprite iconSupport;
    public Sprite iconDefend;
    public Sprite iconEscape;

    #endregion

    #region tutorial main screen

    /// <summary>
    /// Opens a new dialog with the tutorial icon, a localized tutorial title and the localized
    /// subtitle key, plus a close button. Every tutorial screen starts here, so header changes
    /// apply to all of them.
    /// </summary>
    DialogWindowHolder GetBase( string subTitle)
    {
        return DialogWindowManager.Instance.ShowDialog()
                           .PopulateIcon( iconTutorial )
                           .PopulateTitle( Localization.Get( "TITLE_MENU_TUTORIAL" ) )
                           .PopulateSubTitle( Localization.Get( subTitle ) )
                           .SetNegativeTitle( "MENU_BUTTON_CLOSE" );
    }

    public void ShowHelpList()
    {
        // The subtitle key names the list itself, while each button below reuses the subtitle key
        // of the screen it opens.
        DialogWindowHolder dwh = GetBase("TITLE_LIST_TUTORIAL");
        
        // Each button's lambda opens a separate, new dialog when pressed; this dialog's code does
        // not close itself.
        dwh.AddInsideButton( "TITLE_BASE_TUTORIAL", () => ShowBaseScreenTutorial() );
        dwh.AddInsideButton( "TITLE_RESOURCES_TUTORIAL", () => ShowResourcesTutorial() );
        dwh.AddInsideButton( "TITLE_CRAFTING_TUTORIAL", () => ShowCraftingTutorial() );
        dwh.AddInsideButton( "TITLE_RESEARCH_TUTORIAL", () => ShowResearchTutorial() );
        dwh.AddInsideButton( "TITLE_FLEET_TUTORIAL", () => ShowFleetManagementTutorial() );
        dwh.AddInsideButton( "TITLE_SHIP_MANAGEMENT", () => ShowShipManagementTutorial() );
        dwh.AddInsideButton( "TITLE_FLEET_ITEMS", () => ShowShipItemsTutorial() );
        dwh.AddInsideButton( "TITLE_FLEET_WEAPONS", () => ShowShipWeaponsTutorial() );
        dwh.AddInsideButton( "TITLE_FLEET_QUESTS", () => ShowQuestsTutorial() );
        dwh.AddInsideButton( "TITLE_TRAVEL_TUTORIAL", () => ShowTravelTutorial() );
        dwh.AddInsideButton( "TITLE_SURVIVAL_TUTORIAL", () => ShowTravelSurvivalTutorial() );
        dwh.AddInsideButton( "TITLE_PLANET_TUTORIAL", () => ShowPlanetCloseTutorial() );
        dwh.AddInsideButton( "TITLE_BATTLE_TUTORIAL", () => ShowBattleTutorial() );

        // Layout is finalized only after all buttons have been added.
        dwh.FinalizeLayout();
        
    }

    #endregion

    #region Specific screens

    public void ShowBaseScreenTutorial()
    {
        // The base screen shows two intro paragraphs, then one icon and text pair for each of
        // crafting, research, fleet and quests, in that order.
        DialogWindowHolder dwh = GetBase( "TITLE_BASE_TUTORIAL" );        

        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_BASE_INTRO" ) );

        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_BASE_SCREENS" ) );

        // Each AddIcon is followed by its AddText, so the icon appears right before the paragraph
        // it illustrates.
        dwh.AddIcon( iconCrafting );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_BASE_CRAFTING" ) );

        dwh.AddIcon( iconResearch );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_BASE_RESEARCH" ) );

        dwh.AddIcon( iconFleet );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_BASE_FLEET" ) );

        dwh.AddIcon( iconQuests );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_BASE_QUESTS" ) );

        // Every screen ends with FinalizeLayout, after all its content.
        dwh.FinalizeLayout();

    }

    public void ShowResourcesTutorial()
    {
        // Lists the four resources, each icon followed by its description.
        DialogWindowHolder dwh = GetBase( "TITLE_RESOURCES_TUTORIAL" );

        dwh.AddIcon( iconMetal );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_RESOURCES_METAL" ) );

        dwh.AddIcon( iconCrystals );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_RESOURCES_CRYSTALS" ) );

        dwh.AddIcon( iconAntimatter );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_RESOURCES_ANTIMATTER" ) );

        dwh.AddIcon( iconResearchResource );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_RESOURCES_RESEARCH" ) );

        dwh.FinalizeLayout();

    }

    public void ShowCraftingTutorial()
    {
        // Single-section screen with one icon and one text block.
        DialogWindowHolder dwh = GetBase( "TITLE_CRAFTING_TUTORIAL" );

        dwh.AddIcon( iconCrafting );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_CRAFTING" ) );

        dwh.FinalizeLayout();

    }

    public void ShowResearchTutorial()
    {
        // Single-section screen for research, built the same way as crafting.
        DialogWindowHolder dwh = GetBase( "TITLE_RESEARCH_TUTORIAL" );

        dwh.AddIcon( iconResearch );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_RESEARCH" ) );

        dwh.FinalizeLayout();

    }

    public void ShowFleetManagementTutorial()
    {
        // The fleet and ship management screens share iconFleet but use different text keys.
        DialogWindowHolder dwh = GetBase( "TITLE_FLEET_TUTORIAL" );

        dwh.AddIcon( iconFleet );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_FLEET" ) );
        dwh.FinalizeLayout();

    }

    public void ShowShipManagementTutorial()
    {
        DialogWindowHolder dwh = GetBase( "TITLE_SHIP_MANAGEMENT" );

        dwh.AddIcon( iconFleet );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_MANAGEMENT" ) );
        dwh.FinalizeLayout();

    }

    public void ShowShipItemsTutorial()
    {
        // Single-section screen for ship items.
        DialogWindowHolder dwh = GetBase( "TITLE_FLEET_ITEMS" );

        dwh.AddIcon( iconItems );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_ITEMS" ) );

        dwh.FinalizeLayout();

    }

    public void ShowShipWeaponsTutorial()
    {
        // The weapons screen opens with an intro, then one pair for each damage type, and ends
        // with a status paragraph that has no icon.
        DialogWindowHolder dwh = GetBase( "TITLE_FLEET_WEAPONS" );

        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_WEAPONS_INTRO" ) );

        dwh.AddIcon( iconKinetic );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_WEAPONS_KINETIC" ) );

        dwh.AddIcon( iconPlasm );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_WEAPONS_PLASM" ) );

        dwh.AddIcon( iconExplosive );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_WEAPONS_EXPLOSIVE" ) );

        dwh.AddIcon( iconLaser );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_WEAPONS_LASER" ) );

        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_WEAPONS_STATUS" ) );

        dwh.FinalizeLayout();

    }

    public void ShowQuestsTutorial()
    {
        // Single-section screen for quests.
        DialogWindowHolder dwh = GetBase( "TITLE_FLEET_QUESTS" );

        dwh.AddIcon( iconQuests );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_QUESTS" ) );

        dwh.FinalizeLayout();


    }

    public void ShowTravelTutorial()
    {
        // The travel screen has two intro paragraphs, then one pair for each of the galaxy,
        // system, fleet and planet views.
        DialogWindowHolder dwh = GetBase( "TITLE_TRAVEL_TUTORIAL" );
        
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_TRAVEL_INTRO" ) );
        
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_TRAVEL_SCREENS" ) );

        dwh.AddIcon( iconGalaxy );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_TRAVEL_GALAXY" ) );

        dwh.AddIcon( iconSystem );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_TRAVEL_SYSTEM" ) );

        dwh.AddIcon( iconFleet );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_TRAVEL_FLEET" ) );

        dwh.AddIcon( iconPlanet );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_TRAVEL_PLANET" ) );

        dwh.FinalizeLayout();

    }

    public void ShowTravelSurvivalTutorial()
    {
        // The survival screen has an intro, then fuel and morale pairs.
        DialogWindowHolder dwh = GetBase( "TITLE_SURVIVAL_TUTORIAL" );

        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_SURVIVAL_INTRO" ) );
        
        dwh.AddIcon( iconFuel );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_SURVIVAL_FUEL" ) );

        dwh.AddIcon( iconMorale );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_SURVIVAL_MORALE" ) );

        dwh.FinalizeLayout();

    }

    public void ShowPlanetCloseTutorial()
    {
        // The planet screen has two intro paragraphs, then drone and trooper pairs.
        DialogWindowHolder dwh = GetBase( "TITLE_PLANET_TUTORIAL" );

        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_PLANET_INTRO" ) );    
        
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_PLANET_SCREENS" ) );

        dwh.AddIcon( iconDrones );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_PLANET_DRONES" ) );
            
        dwh.AddIcon( iconTroopers );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_PLANET_TROOPERS" ) );

        dwh.FinalizeLayout();

    }

    public void ShowBattleTutorial()
    {
        // The battle screen has two intro paragraphs, then attack, support, defend and escape
        // pairs.
        DialogWindowHolder dwh = GetBase( "TITLE_BATTLE_TUTORIAL" );

        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_BATTLE_INTRO" ) );

        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_BATTLE_SCREENS" ) );
        
        dwh.AddIcon( iconAttack );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_BATTLE_ATTACK" ) );

        dwh.AddIcon( iconSupport );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_BATTLE_SUPPORT" ) );

        dwh.AddIcon( iconDefend );
        // The defend and escape paragraphs are read from TUTORIAL_TEXT_TRAVEL_ keys, not
        // TUTORIAL_TEXT_BATTLE_ keys.
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_TRAVEL_DEFENSE" ) );

        dwh.AddIcon( iconEscape );
        dwh.AddText( Localization.Get( "TUTORIAL_TEXT_TRAVEL_ESCAPE" ) );

        dwh.FinalizeLayout();

    }
    #endregion  
}
