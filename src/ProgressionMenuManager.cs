/*
 * Plays the map screen shown between areas and then loads the scene named "Scene". It reads the
 * current loop index and area names from the tagged GamePackageContainer. Without that container
 * it uses a random index from 4 to 7 with placeholder names. It fades in, lights one region
 * outline, marks visited and current area icons, draws the path, and moves the player icon toward
 * the next area. Coroutines swap the area caption on a timer, and Update starts the scene change
 * once timerToFade runs out.
 */
using DG.Tweening;
using SimpleMenu;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ProgressionMenuManager : MonoBehaviour
{
    [SerializeField]
    private float timerToFade = 2.0f;
    [SerializeField]
    private Color disabledColor;
    [SerializeField]
    private Color completedColor;
    [SerializeField]
    private Color currentColor;
    [SerializeField]
    private FadeManager fadeManager;
    [SerializeField]
    private MainMenuActions mainMenuActions;
    [SerializeField]
    private SpriteRenderer[] spriteRegionOutlines;
    [SerializeField]
    private SpriteRenderer [] spriteAreaIcons;
    [SerializeField]
    private Sprite spriteCurrentLocation;
    [SerializeField]
    private GameObject playerIcon;
    [SerializeField]
    private LineRenderer pathRenderer;
    [SerializeField]
    private TextMeshPro textAreaName;
    [SerializeField]
    private GameObject frameArea;
    [SerializeField]
    private float frameAreaYDisplace;

    private bool startedFade = false;

    private void Start()
    {
        GameObject gamePackageContainer           = GameObject.FindGameObjectWithTag ( "GamePackageContainer" );
        int        areaIndex                      = 0;
        string     nextAreaText                   = "";
        string     currentAreaText                = "";

        if ( gamePackageContainer != null )
        {
            GamePackageContainer gamePackageContainerComponent = gamePackageContainer.GetComponent <GamePackageContainer>();

            areaIndex       = gamePackageContainerComponent.GamePackage.SessionPackage.CurrentLoopIndex;
            currentAreaText = gamePackageContainerComponent.GamePackage.SessionPackage.Loops [ areaIndex ].Blueprint.Name;

            // The next name is read only when a later loop exists; on the last loop it stays
            // empty.
            if ( areaIndex + 1 < gamePackageContainerComponent.GamePackage.SessionPackage.Loops.Length )
            {
                nextAreaText = gamePackageContainerComponent.GamePackage.SessionPackage.Loops [ areaIndex + 1].Blueprint.Name;
            }

            // Setup player character icon
            Player.PoseSprite sprite = gamePackageContainerComponent.GamePackage.CharacterPackage.ActiveCharacterMeta.PlayerSprites [0];
            playerIcon.transform.Find ( "Sprite" ).GetComponent <SpriteRenderer> ().sprite = sprite.Sprite;
        }
        else
        {
            // Random.Range with ints excludes the upper bound, so this gives 4, 5, 6 or 7.
            areaIndex       = Random.Range ( 4, 8 );

            nextAreaText    = "New area";
            currentAreaText = "Last area";
        }

        // Setup fade manager.
        fadeManager.Setup ( inScene: false );
        fadeManager.FadeIn ();

        // Disable region outlines.
        for ( int i = 0; i < spriteRegionOutlines.Length; ++i )
        {
            spriteRegionOutlines [i].enabled = false;
        } 

        // Enable outlines based on numbers of regions passed.
        // Ugly solution, check if the level number matches one in the multiple ranges,
        // then set the region as active - if we add more regions, this must change.
        if ( areaIndex + 1 == 0 )
        {
            spriteRegionOutlines [0].enabled = true;
        }
        else if ( areaIndex + 1 <= 2)
        {
            spriteRegionOutlines [1].enabled = true;
        }
        else if ( areaIndex + 1 <= 4 )
        {
            spriteRegionOutlines [2].enabled = true;
        }
        else if ( areaIndex + 1 <= 6 )
        {
            spriteRegionOutlines [3].enabled = true;
        }
        else if ( areaIndex + 1 <= 7 )
        {
            spriteRegionOutlines [4].enabled = true;
        }

        // Setup level visuals.
        spriteAreaIcons [ areaIndex + 1 ].sprite = spriteCurrentLocation;
        // SetLoops(-1) repeats the punch until the scene unloads.
        spriteAreaIcons [ areaIndex + 1 ].transform.DOPunchScale ( new Vector3 ( 0.15f, 0.15f, 0.0f ), 1.0f, 5, 0.5f ).SetLoops ( -1 );
        
        playerIcon.transform.position = spriteAreaIcons [ areaIndex ].transform.position;
        // The icon waits 2 s, then takes 3 s to reach the next area, arriving 5 s after Start.
        playerIcon.transform.DOMove ( spriteAreaIcons [ areaIndex + 1].transform.position, 3.0f ).SetDelay ( 2.0f );

        // Visited areas and the current one all get the current-location sprite.
        for ( int i = 0;  i < areaIndex + 1; ++i )
        {
            spriteAreaIcons [ i ].sprite = spriteCurrentLocation;
        }

        // Setup lines
        List <Vector3> positions = new List <Vector3>();

        // Index 2 collects icons 0 to 3. Icons past the array's end are skipped.
        for ( int i = 0; i < areaIndex + 2; ++i )
        {
            if ( i < spriteAreaIcons.Length )
            {
                positions.Add ( spriteAreaIcons [ i ].transform.position );
            }
        }

        pathRenderer.positionCount = areaIndex + 2;
        pathRenderer.SetPositions ( positions.ToArray() );

        // Setup frames
        SetFrameArea ( currentAreaText, spriteAreaIcons [ areaIndex ].transform.position );

        // Start coroutines for changing frame text with a delay.
        StartCoroutine ( CoSetFrameArea ( text: "", position: new Vector3 ( 1000.0f, 1000.0f, 1000.0f ), delay: 2.0f ) );
        StartCoroutine ( CoSetFrameArea ( text: nextAreaText, position: spriteAreaIcons [ areaIndex + 1 ].transform.position, delay: 3.5f ) );
    }

    private IEnumerator CoSetFrameArea( string text, Vector3 position, float delay )
    {
        yield return new WaitForSeconds ( delay );

        SetFrameArea ( text, position );
    }

    private void SetFrameArea(string text, Vector3 position )
    {
        textAreaName.text = text;
        frameArea.transform.position = position + new Vector3 ( 0.0f, frameAreaYDisplace, 0.0f );
    }

    private void Update()
    {
        timerToFade -= Time.deltaTime;

        // The flag makes the fade-out call happen once, even though the timer keeps counting down.
        if ( timerToFade <= 0.0f && !startedFade )
        {
            mainMenuActions.GotoSceneFadeOut ("Scene");
            startedFade = true;
        }
    }
}
