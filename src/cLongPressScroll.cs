/*
 * Scroll view that works with cLongPress children. At Start it gives each one a reference to
 * itself, and it holds back their pointer-up while a drag is in progress. It ends the held press
 * when the drag finishes or the pointer moves more than slideCheck from the drag start on either
 * axis.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class cLongPressScroll : ScrollRect
{
    public bool isDrag { get; private set; }
    [SerializeField]
    private cLongPress pressedButton;
    private float slideCheck;
    private float tapX, tapY;

    protected override void Start()
    {
        base.Start();
        InitLongButton();

        slideCheck = 30.0f;
    }

    public void InitLongButton()
    {
        //既存の長押しボタンにScrollを参照させる.
        cLongPress[] buttons = GetComponentsInChildren<cLongPress>();
        // Only children present now are linked; call again after adding long-press buttons.
        foreach ( cLongPress button in buttons )
        {
            button.scroll = this;
        }
    }

    public bool CheckPressedStill( cLongPress button )
    {
        // The button is remembered even when no drag is active, so a later drag can still end its
        // press.
        pressedButton = button;
        if ( isDrag ) return true;
        return false;
    }

    public void InitDragFlg()
    {
        isDrag = false;
    }
    
    public override void OnBeginDrag( PointerEventData eventData )
    {
        base.OnBeginDrag( eventData );
        isDrag = true;
        tapX = eventData.position.x;
        tapY = eventData.position.y;
    }

    public override void OnEndDrag( PointerEventData eventData )
    {
        base.OnEndDrag( eventData );
        isDrag = false;
        if ( pressedButton ) pressedButton.EndPress();
        pressedButton = null;
    }

    public override void OnDrag( PointerEventData eventData )
    {
        base.OnDrag( eventData );
        float tempx = tapX - eventData.position.x , tempy = tapY - eventData.position.y;
        // For example, if the drag began at x 100 and the pointer is now at 135, tempx is -35,
        // beyond 30, so the held press ends.
        if ( tempx > slideCheck || tempx < -slideCheck )
        {
            if ( pressedButton )
            {
                isDrag = false;
                pressedButton.EndPress();
            }
            pressedButton = null;
        }
        if ( tempy > slideCheck || tempy < -slideCheck )
        {
            if ( pressedButton )
            {
                isDrag = false;
                pressedButton.EndPress();
            }
            pressedButton = null;
        }
    }
}
