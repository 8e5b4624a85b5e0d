using UnityEngine;

public class UiCreditsScroll : UiInterface
{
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

    /// <summary>
    /// Load callback; only COMPLETE builds the table, other events are ignored.
    /// </summary>
    public void CreditsListReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
    {
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            string p = (string) inFile;
            this.mCreditsFile = new UtTableXMLReader();
            this.mCreditsFile.LoadString(p);
            this.StartCredits();
        }
    }

    public override void Initialize()
    {
        Transform parent = base.transform.parent;
        this.mMainUI = (UiCredits) parent.gameObject.GetComponent("UiCredits");
        this.mMainUI.mScroll = this;
        string inURL = "RS_DATA/TbCredits.xml";
        RsResourceManager.Load(inURL, this.CreditsListReady);
    }

    public void LateUpdate()
    {
        if (this.mScroll)
        {
            this.mTime += Time.deltaTime;
            // Starts at 650 and rises 10 * _ScrollRate per second: at the default 3, y is 350
            // after 10 s.
            float num = (-10f * this.mTime * this._ScrollRate) + 650f;
            // Ends once the whole panel is above the top; 20 rows give mHeight 1060, reached after
            // 57 s at the default rate.
            if (num < -1f * this.mHeight)
            {
                this.mScroll = false;
                this.mMainUI.EndScroll();
            }
            else
            {
                base.SetPosition(this._Pos.x, num);
            }
        }
    }

    public void StartCredits()
    {
        // Without a loaded file nothing is built and scrolling never starts.
        if (this.mCreditsFile != null)
        {
            this.mCreditsTable = this.mCreditsFile["tnCredits"];
            int recordCount = this.mCreditsTable.GetRecordCount();
            // 50 per row plus a 60 margin, matching rows placed at 10 + 50 * i.
            this.mHeight = 60 + (recordCount * 50);
            base.SetWidthHeight(800, this.mHeight, false);
            int fieldIndex = this.mCreditsTable.GetFieldIndex("tfBold");
            int fieldIndex2 = this.mCreditsTable.GetFieldIndex("tfUnderLine");
            int fieldIndex3 = this.mCreditsTable.GetFieldIndex("tfString");
            int num4 = 0;
            int num5 = 0;
            for (int i = 0; i < recordCount; i++)
            {
                string str = this.mCreditsTable.GetValue<string>(fieldIndex3, i);
                GUISkin skin = this._PlainTextSkin;
                // Empty lines keep the plain skin and their flags are not read.
                if (str != string.Empty)
                {
                    num4 = this.mCreditsTable.GetValue<int>(fieldIndex, i);
                    num5 = this.mCreditsTable.GetValue<int>(fieldIndex2, i);
                    if ((num4 == 1) && (num5 == 1))
                    {
                        skin = this._BoldUnderlineTextSkin;
                    }
                    else if (num4 == 1)
                    {
                        skin = this._BoldTextSkin;
                    }
                    else
                    {
                        skin = this._PlainTextSkin;
                    }
                }
                float num6 = 10 + (i * 50);
                UiText item = new UiText(skin, str, 400f, num6, new Rect(0f, 0f, 700f, 70f), 5);
                if ((num4 == 1) && (num5 == 1))
                {
                    item.SetScale(1.7f, 1.7f);
                    item.SetScaleText(true);
                }
                item.SetCenterReg(true);
                this.AddItem(item);
            }
            // Position and time are reset before enabling scrolling so the first frame starts at
            // 650.
            base.SetPosition(this._Pos.x, 650f);
            this.mTime = 0f;
            this.mScroll = true;
        }
    }

    public override void Update()
    {
        base.Update();
    }
}
