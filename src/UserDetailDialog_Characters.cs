/*
 * Shows a user's four characters as buttons above a turntable platform. Setup builds the buttons,
 * the title label, the platform and a horizontal drag area. Tapping the button of an unlocked
 * character loads that character onto the platform, and dragging rotates the platform about its
 * vertical axis. Touch events enter through OnButtonEvent, which handles taps and then forwards
 * every event to the drag area. The drawOrder setter reaches into objects that Setup creates, so
 * it can only be used after Setup.
 */
using UnityEngine;

using Data;

public class UserDetailDialog_Characters : UIComponent{

    // References to attached canvases
    public Canvas[] canvases;
    public Transform dialogMainJoint_T;
    public Transform characterMainJoint_T;

    private Color subColor = Common.HexToColor("#ac9b86");
    
    public GameObject characterButtonPrefab;
    /// <summary>
    /// The array has four fixed slots. Indexes 0 to 3 map to DESMOND, LIZ, KAPU and PAGO both in
    /// Setup and in OnButtonTap, so the two must change together.
    /// </summary>
    private Character_NavigationPanel_SelectionCharacterButton[] characterButtons = new Character_NavigationPanel_SelectionCharacterButton[4];

    private Label characterSelectionTitleLabel;

    public Transform characterPlatformContainer_T;
    private CharacterPlatform characterPlatform;

    public Button characterScrollButton;
    private ScrollLoopArea dragArea;

    public Transform titleJoint_T;
    public Transform characterButtonsJoint_T;

    private BaseUser baseUser;

    private bool isScrollCharacter = false;


    private void Awake(){
        // Assign the dialog camera to attached canvases
        for(int i=0; i<canvases.Length; i++){
            canvases[i].worldCamera = Game.GetDialogCamera().GetComponent<Camera>();
        }
    }

    // Properties
    public new int drawOrder{
        set{
            spritesDrawOrder = value;

            // The buttons sit 20 above the base sprite order, and the title and platform shadow
            // sit 30 above it, so they sort over the dialog sprites.
            characterButtons[0].drawOrder = value + 20;
            characterButtons[1].drawOrder = value + 20;
            characterButtons[2].drawOrder = value + 20;
            characterButtons[3].drawOrder = value + 20;

            characterSelectionTitleLabel.drawOrder = value + 30;
            characterPlatform.shadowSprite.SortingOrder = value + 30;

        }

    }

    // Methods
    public void Setup(BaseUser baseUser){

        this.baseUser = baseUser;
        // All four buttons spawn on the same joint. They are then spread 130 units apart along x,
        // from 0 to 390.
        characterButtons[0] = Common.InstantiateAt<Character_NavigationPanel_SelectionCharacterButton>( characterButtonPrefab, characterButtonsJoint_T );
        characterButtons[1] = Common.InstantiateAt<Character_NavigationPanel_SelectionCharacterButton>( characterButtonPrefab, characterButtonsJoint_T );
        characterButtons[2] = Common.InstantiateAt<Character_NavigationPanel_SelectionCharacterButton>( characterButtonPrefab, characterButtonsJoint_T );
        characterButtons[3] = Common.InstantiateAt<Character_NavigationPanel_SelectionCharacterButton>( characterButtonPrefab, characterButtonsJoint_T );

        characterButtons[0].localX = 0;
        characterButtons[1].localX = 130;
        characterButtons[2].localX = 260;
        characterButtons[3].localX = 390;

        // Each button is refreshed from the matching entry of baseUser.characters.
        characterButtons[0].Refresh( baseUser.characters[CharacterId.DESMOND] );
        characterButtons[1].Refresh( baseUser.characters[CharacterId.LIZ] );
        characterButtons[2].Refresh( baseUser.characters[CharacterId.KAPU] );
        characterButtons[3].Refresh( baseUser.characters[CharacterId.PAGO] );

        characterSelectionTitleLabel = AddLabel( titleJoint_T )
            .SetText( "@ui.userdetail.characterInfo" )
            .SetColor( subColor )
            .SetSize( 5.5f )
            .SetTextAnchor( TextAnchor.LowerLeft );
        characterSelectionTitleLabel.Commit();

        // The platform starts at the container origin, unrotated, scaled 140 on every axis, with
        // isEnable cleared. It only receives a character through SwitchCharacter.
        characterPlatform = CharacterPlatform.Create( characterPlatformContainer_T );
        characterPlatform.transform.localPosition = Vector3.zero;
        characterPlatform.transform.localEulerAngles = Vector3.zero;
        characterPlatform.transform.localScale = new Vector3(140, 140, 140);
        characterPlatform.isEnable = false;

        // The drag area is 380 by 440 over the scroll button. Each update hands its x and y to
        // OnDragAreaUpdate, which uses only x.
        dragArea = ScrollLoopArea.Create( characterScrollButton.transform, new Vector2(380,440), (Vector2 vect2) =>{

            OnDragAreaUpdate(vect2.x, vect2.y);

        } );
        dragArea.scrollArea_Button.isPenetrable = false;
        // Only horizontal scrolling is switched on here.
        dragArea.scrollX = true;
    }
    
    public void OnDragAreaUpdate(float x, float y){
        if( characterPlatform != null ){
            // The Y rotation in degrees is x times -400. For example, x = 0.25 gives -100, so x
            // and the angle always have opposite signs.
            characterPlatform.transform.localEulerAngles = new Vector3(0, x * -400 , 0);
        }
    }
    
    public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent){
        switch(buttonEventId){
            case ButtonEventId.TAP: {
                OnButtonTap(button);
            }
            break;
        }
        // Every event, taps included, also goes to the drag area after tap handling. A tap on a
        // character button therefore reaches both.
        if( dragArea != null ){
            dragArea.OnButtonEvent(button, buttonEventId, touchEvent);
        }
    }

    public override void OnButtonTap(Button button) {
        // Buttons are matched by reference against the four slots. A button that is not among them
        // is ignored.
        if(button == characterButtons[0]){
            SwitchCharacter( CharacterId.DESMOND );
        }
        else if(button == characterButtons[1]){
            SwitchCharacter( CharacterId.LIZ );
        }
        else if(button == characterButtons[2]){
            SwitchCharacter( CharacterId.KAPU );
        }
        else if(button == characterButtons[3]){
            SwitchCharacter( CharacterId.PAGO );
        }
    }

    public void SwitchCharacter(CharacterId characterId){
        // Locked characters are ignored, and the platform keeps whatever it last showed.
        if( baseUser.characters[characterId].isUnlocked ){
            characterPlatform.Setup( baseUser.characters[characterId] );
        }
    }
    
    public override void OnWalkInOut(float offset){
        // The offset is eased from 0 to 1 and applied as a uniform scale to both the dialog and
        // character joints. The base walk-in/out handling runs after that.
        float value = Easing.EaseOutBack( 0f, 1f, offset );
        dialogMainJoint_T.localScale = new Vector3( value, value, value );
        characterMainJoint_T.localScale = new Vector3( value, value, value );
        base.OnWalkInOut( offset );

    }


}
