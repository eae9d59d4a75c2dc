/*
 * Shows a dialog window with text and reports clicks through a numeric callback. The style decides
 * the listeners: SetStyle shows none, one or two buttons and adds click and press handlers for
 * them. OnClickCallBack maps the clicked object to an ID, calls the callback and may ask
 * DialogManager to destroy the dialog. The ShowDialog overloads set the destroy flag or the
 * callback first, then style, content and title, so both are in place before any listener can
 * fire. Each SetStyle call adds another copy of its listeners, and only ButtonCallBackRemove takes
 * them away.
 */
using UnityEngine;

public class SimpleDialog : BaseWindow
{
	/// <summary>
	/// The callback receives 0 for a background click in the no-button style, 1 for button01_ and 2
	/// for button02_.
	/// </summary>
	public delegate void OnClickDialogDelegate(int buttonID);

	/// <summary>
	/// 对话框内容
	/// </summary>
	public UILabel contextLabel_;
	public GameObject BackGround;
	
	public GameObject button01_;
	public GameObject button02_;

    public GameObject DebrisSell_;
    public UILabel FoodNumber_;

	/// <summary>
	/// SetStyle stores the style here so OnClickCallBack can recognise a background click in the
	/// no-button style.
	/// </summary>
	private DialogStyle dialogStyle_ ;
	public OnClickDialogDelegate delegate_ = null;
	/// <summary>
	/// 对话框的内容
	/// </summary>
	private string content_ = string.Empty;

    // 如果不是被缓存到其他地方进行服用的, 需要选择让对话框在点击的时候销毁
    // 此变量设置为true的时候，在点击对话框确定按钮时，将自动销毁Dialog对象

	private bool bDestroyOnClick_ = false; 

	private void Start()
	{
		AnimationStart(true);
	}

    /// <summary>
    /// Swaps the text label for the DebrisSell_ group and writes number into FoodNumber_. It leaves
    /// the style, listeners and callback as they were.
    /// </summary>
    public void ShowDebrisSell(string number, string title)
    {
        SetTitle(title);

        contextLabel_.gameObject.SetActive(false);
        DebrisSell_.SetActive(true);
        FoodNumber_.text = number;
    }
    public void ShowDialog(string content, string title)
    {
        SetContent(content);
        SetTitle(title);
    }

    public void ShowDialog(string content, string title, DialogStyle style)
    {
        SetStyle(style);
        SetContent(content);
        SetTitle(title);
    }

    /// <summary>
    /// The flag is set before the shared overload runs, so it applies to every later click.
    /// </summary>
    public void ShowDialog(string content, string title, DialogStyle style, bool bDestroyOnClick)
    {
        DestoryOnClick(bDestroyOnClick);
        ShowDialog(content, title, style);
    }

    public void ShowDialog(string content, string title, DialogStyle style, OnClickDialogDelegate callback)
    {
        SetDelegate(callback);
        ShowDialog(content, title, style);
    }

    public void SetStyle(DialogStyle style)
	{
		dialogStyle_ = style;

		// With no buttons, the label moves up to y = 12 and shrinks its text to fit 430 by 130.
		// The whole BackGround becomes the click target that closes the dialog.
		if (dialogStyle_ == DialogStyle.EN_DIALOG_TYPE_NO_BUTTON)
		{
			button01_.SetActive(false);
			button02_.SetActive(false);
			contextLabel_.transform.localPosition = new Vector3(0, 12, 0);
			contextLabel_.overflowMethod = UILabel.Overflow.ShrinkContent;
			contextLabel_.GetComponent<UIWidget>().SetDimensions(430, 130);

            UIEventListener.Get(BackGround).onClick += OnClickCallBack;

            //弹窗上只有标题，没有按钮
		}
		else if (dialogStyle_ == DialogStyle.EN_DIALOG_TYPE_SINGLE_BUTTON)
		{
			button01_.SetActive(true);

			Vector3 pos = button01_.transform.localPosition;
			// Centres the lone button by setting x to 0 and keeping its y; z also becomes 0.
			button01_.transform.localPosition = new Vector3(0, pos.y);
			button02_.SetActive(false);

			UIEventListener.Get(button01_).onClick += OnClickCallBack;
            UIEventListener.Get(button01_).onPress += OnPressHandleEvent;
            //弹出上显示一个按钮
		}
		else if (dialogStyle_ == DialogStyle.EN_DIALOG_TYPE_DOUBLE_BUTTON)
		{
			button01_.SetActive(true);
			button02_.SetActive(true);
            UIEventListener.Get(button01_).onClick += OnClickCallBack;
            UIEventListener.Get(button02_).onClick += OnClickCallBack;

            UIEventListener.Get(button01_).onPress += OnPressHandleEvent;
            UIEventListener.Get(button02_).onPress += OnPressHandleEvent;
            //弹出上显示两个按钮
		}
		else if (dialogStyle_ == DialogStyle.EN_DIALOG_TYPE_THREE_BUTTON)
		{
			// This style wires the same two buttons as the double style; no third button object is
			// referenced.
			button01_.SetActive(true);
			button02_.SetActive(true);


            UIEventListener.Get(button01_).onClick += OnClickCallBack;
            UIEventListener.Get(button02_).onClick += OnClickCallBack;
            UIEventListener.Get(button01_).onPress += OnPressHandleEvent;
            UIEventListener.Get(button02_).onPress += OnPressHandleEvent;
		}
	}

    /// <summary>
    /// Removes exactly the handlers SetStyle adds, skipping any button field that is null. Removing
    /// a handler that was never added leaves a C# delegate unchanged.
    /// </summary>
    public void ButtonCallBackRemove()
    {
        if (button01_ != null)
        {
            UIEventListener.Get(button01_).onClick -= OnClickCallBack;
            UIEventListener.Get(button01_).onPress -= OnPressHandleEvent;
        }
        if (button02_ != null)
        {
            UIEventListener.Get(button02_).onClick -= OnClickCallBack;
            UIEventListener.Get(button02_).onPress -= OnPressHandleEvent;
        }
        if (BackGround != null)
        {
            UIEventListener.Get(BackGround).onClick -= OnClickCallBack;
        }
    }

	public void SetButtonContent(string strButton01)
	{
	}

    public void SetButtonContent(string strButton01, string strButton02)
    {
        SetButtonContent(strButton01);
    }

	public void SetButtonContent(string strButton01, string strButton02,string strButton03)
	{
	}
   
    public void SetDelegate(OnClickDialogDelegate callback)
	{
		delegate_ = callback;
	}

	/// <summary>
	/// The null check also catches a destroyed Unity object, which compares equal to null.
	/// </summary>
	public void SetVisiable(bool bShow)
	{
		if(gameObject != null)
		{
			gameObject.SetActive(bShow);
		}
	}

	public void DestoryOnClick(bool bDestory)
	{
		bDestroyOnClick_ = bDestory;
	}

	public void SetContent(string content)
	{
		// The text is kept in content_ as well as on the label.
		content_ = content;
		contextLabel_.text = content_;

	}

	public void SetContent(string content,Color32 contentColor)
	{
		SetContent(content);
		SetContentColor(contentColor);
	}

	public void SetContentColor(Color32 color)
	{
		contextLabel_.color = color;
	}

	public void SetTitle(string title)
	{
	}

	public void SetTitle(string title,Color32 titleColor)
	{
		SetTitle(title);
		SetTitleColor(titleColor);
	}

	public void SetTitleColor(Color32 titleColor)
	{
	}

	/// <summary>
	/// Background path: the dialog is destroyed first, then the callback gets 0, and the early
	/// return skips bDestroyOnClick_. Button path: the callback gets 1 or 2, and destruction
	/// follows only if bDestroyOnClick_ is set.
	/// </summary>
	public void OnClickCallBack(GameObject button)
	{
        if(button == BackGround && dialogStyle_ == DialogStyle.EN_DIALOG_TYPE_NO_BUTTON)
        {
            ISingleton<DialogManager>.Instance().DestoryDialog(this);

            if (delegate_ != null)
            {
                delegate_(0);
            }
            return;
        }
        


		if (button == button01_)
		{
			if (delegate_ != null)
			{
				delegate_(1);
			}
		}
		else if (button == button02_)
		{
			if (delegate_ != null)
			{
				delegate_(2);
			}
		}

		// The callback has already run when destruction is requested, so it is called while the
		// dialog still exists.
		if (bDestroyOnClick_)
		{
			ISingleton<DialogManager>.Instance().DestoryDialog(this);
		}
	}

    /// <summary>
    /// Forwards each press and release to UtilityFunction.OnPressHandleEvent.
    /// </summary>
    private void OnPressHandleEvent(GameObject obj, bool press)
    {
        UtilityFunction.OnPressHandleEvent(obj, press);
    }
}
