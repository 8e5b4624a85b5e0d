/*
 * Builds a credits panel from an XML table and scrolls it upward each frame until it has passed,
 * then hands control back to the parent credits UI. Initialize registers this panel with the
 * parent UiCredits and requests the table. The load callback parses it and calls StartCredits,
 * which lays out one text line per record and starts the scroll that LateUpdate drives.
 */
using UnityEngine;

public class UiCreditsScroll : UiInterface
{
    /// <summary>
    /// Panel height in pixels, recomputed from the record count once the credits load.
    /// </summary>
    private int mHeight = 600;
    public GUISkin _PlainTextSkin;
    public GUISkin _BoldTextSkin;
    public GUISkin _BoldUnderlineTextSkin;
    public float _ScrollRate = 3f;
    private UiCredits mMainUI;
    private UtTableXMLReader mCreditsFile;
    private UtTable mCreditsTable;
    private bool mScroll;
    private float mTime;

    public void CreditsListReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
    {
        // Only a completed load is parsed; progress events are ignored.
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            mCreditsFile = new UtTableXMLReader();
            mCreditsFile.LoadString((string)inFile);
            StartCredits();
        }
    }

    public override void Initialize()
    {
        mMainUI = (UiCredits)transform.parent.gameObject.GetComponent("UiCredits");
        mMainUI.mScroll = this;
        RsResourceManager.Load("RS_DATA/TbCredits.xml", CreditsListReady);
    }

    public void LateUpdate()
    {
        if (mScroll)
        {
            mTime += Time.deltaTime;
            // Starts at 650 and falls 10 × _ScrollRate pixels per second, 30 at the default rate
            // of 3.
            float y = (-10f * mTime * _ScrollRate) + 650f;
            // Stops once the panel is a full panel height above zero.
            if (y < -1f * mHeight)
            {
                mScroll = false;
                mMainUI.EndScroll();
            }
            else
            {
                SetPosition(_Pos.x, y);
            }
        }
    }

    public void StartCredits()
    {
        if (mCreditsFile != null)
        {
            mCreditsTable = mCreditsFile["tnCredits"];
            int recordCount = mCreditsTable.GetRecordCount();
            // Each line takes 50 pixels plus 60 of margin, so 12 records give 660.
            mHeight = 60 + (recordCount * 50);
            SetWidthHeight(800, mHeight, false);
            int boldField = mCreditsTable.GetFieldIndex("tfBold");
            int underlineField = mCreditsTable.GetFieldIndex("tfUnderLine");
            int stringField = mCreditsTable.GetFieldIndex("tfString");
            // Declared outside the loop, so a blank line keeps the previous record's flags.
            int bold = 0;
            int underline = 0;
            for (int i = 0; i < recordCount; i++)
            {
                string text = mCreditsTable.GetValue<string>(stringField, i);
                GUISkin skin = _PlainTextSkin;
                if (text != string.Empty)
                {
                    bold = mCreditsTable.GetValue<int>(boldField, i);
                    underline = mCreditsTable.GetValue<int>(underlineField, i);
                    if (bold == 1 && underline == 1)
                    {
                        skin = _BoldUnderlineTextSkin;
                    }
                    else if (bold == 1)
                    {
                        skin = _BoldTextSkin;
                    }
                    else
                    {
                        skin = _PlainTextSkin;
                    }
                }
                UiText item = new UiText(skin, text, 400f, 10 + (i * 50), new Rect(0f, 0f, 700f, 70f), 5);
                // Because the flags can carry over, a blank line after a bold underlined heading
                // is scaled too.
                if (bold == 1 && underline == 1)
                {
                    item.SetScale(1.7f, 1.7f);
                    item.SetScaleText(true);
                }
                item.SetCenterReg(true);
                AddItem(item);
            }
            SetPosition(_Pos.x, 650f);
            // Resetting the clock makes LateUpdate restart its formula from 650.
            mTime = 0f;
            mScroll = true;
        }
    }

    public override void Update()
    {
        base.Update();
    }
}
