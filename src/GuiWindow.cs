using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// A class for animating gui windows like main menu and settings window
/// </summary>
public abstract class GuiWindow : MonoBehaviour
{
    /// <summary>
    /// used for fading the the alpha value of window
    /// </summary>
    public CanvasGroup canvasGroup;

    private static TweenCallback defaultCallbackWhenWindowClosed;

    protected GuiWindow()
    {
        
    }

    private void OnEnable()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    #region Methods to open window

    /// <summary>
    /// opens window
    /// </summary>
    public virtual void OpenWindow()
    {
        canvasGroup.DOComplete();
        transform.DOComplete();
        gameObject.SetActive(true);
        canvasGroup.DOFade(1,1f);
    }

    /// <summary>
    /// opens window
    /// </summary>
    public virtual void OpenWindow(float endValue, float duration)
    {
        canvasGroup.DOComplete();
        transform.DOComplete();
        gameObject.SetActive(true);
        
        canvasGroup.DOFade(endValue,duration);
    }

    public virtual void OpenObject(Transform thing, Vector3 comeInPosition, float duration)
    {
        transform.DOComplete();
        Vector3 originPos = thing.localPosition;
        thing.position += comeInPosition;
        thing.DOLocalMove(originPos, duration).SetEase(Ease.OutBounce);

    }

    public virtual void OpenObject(Transform thing, Vector3 comeInPosition, float duration, float delay)
    {
        transform.DOComplete();
        Vector3 originPos = thing.localPosition;
        thing.position += comeInPosition;
        thing.DOLocalMove(originPos, duration).SetEase(Ease.OutBounce).SetDelay(delay);

    }

    public virtual void OpenObject(Transform thing, Vector3 comeInPosition, float duration, float delay, Ease ease)
    {
        transform.DOComplete();
        Vector3 originPos = thing.localPosition;
        thing.position += comeInPosition;
        thing.DOLocalMove(originPos, duration).SetEase(ease).SetDelay(delay);

    }

    public virtual void OpenObject(Transform thing, float comeInScale, float duration, float delay)
    {
        transform.DOComplete();
        Vector3 originScale = thing.localScale;
        thing.localScale = thing.localScale * comeInScale;
        thing.transform.DOScale(originScale, duration).SetDelay(delay);

    }

    /// <summary>
    /// opens window with 'comeIn' effect
    /// </summary>
    /// <param name="comeInPosition"> position where transform come from </param>
    /// <param name="duration"> duration of the animation </param>
    public virtual void OpenWindow(Vector3 comeInPosition, float duration)
    {
        transform.DOComplete();
        gameObject.SetActive(true);
        var originPos = transform.position;
        transform.position += comeInPosition;
        if (GetComponent<CanvasGroup>() != null)
        {
            canvasGroup.alpha = 1;
        }

        transform.DOMove(originPos, duration).SetEase(Ease.OutElastic);
    }

    /// <summary>
    /// opens window with 'comeIn' effect
    /// </summary>
    /// <param name="comeInPosition"> position where transform come from </param>
    /// <param name="duration"> duration of the animation </param>
    public virtual void OpenWindow(Vector3 comeInPosition, float duration, Ease ease)
    {
        transform.DOComplete();
        gameObject.SetActive(true);
        var originPos = transform.position;
        transform.position += comeInPosition;
        if (GetComponent<CanvasGroup>() != null)
        {
            canvasGroup.alpha = 1;
        }

        transform.DOMove(originPos, duration).SetEase(ease);
    }

    /// <summary>
    /// opens window with 'comeIn' effect
    /// with a callback after the window opens
    /// </summary>
    /// <param name="comeInPosition"> position where transform come from </param>
    /// <param name="duration"> duration of the animation </param>
    public virtual void OpenWindow(Vector3 comeInPosition, float duration, bool overlay)
    {
        transform.DOComplete();
        gameObject.SetActive(true);
        var originPos = transform.position;
        transform.position += comeInPosition;
        if (GetComponent<CanvasGroup>() != null)
        {
            canvasGroup.alpha = 1;
        }

        transform.DOMove(originPos, duration).SetEase(Ease.OutElastic).OnComplete(() => { });
    }

    /// <summary>
    /// opens window with 'comeIn' effect with 'delay' value
    /// </summary>
    /// <param name="delay"></param>
    /// <param name="comeInPosition"></param>
    /// <param name="duration"></param>
    public virtual void OpenWindow(float delay, Vector3 comeInPosition, float duration)
    {
        transform.DOComplete();
        gameObject.SetActive(true);
        var originPos = transform.position;
        transform.position += comeInPosition;
        if (GetComponent<CanvasGroup>() != null)
        {
            canvasGroup.alpha = 1;
        }

        transform.DOMove(originPos, duration).SetEase(Ease.OutElastic).SetDelay(delay);
    }
    
    /// <summary>
    /// open called 'outPos-window' 
    /// with mexican wave effect for childs
    /// WARNING: it needs to be called only when OpenWindow() is called
    /// </summary>
    /// <param name="comeInPosition"> window animation param </param>
    /// <param name="duration"> window animation param  </param>
    /// <param name="delayBetweenObjectsForMexicanWaveEffect">
    /// mexican wave effect's param
    /// </param>
    public virtual void OpenWindow(Vector3 comeInPosition, float duration,
        float delayBetweenObjectsForMexicanWaveEffect)
    {
        transform.DOComplete();
        gameObject.SetActive(true);
        if (GetComponent<CanvasGroup>() != null)
        {
            canvasGroup.alpha = 1;
        }

        
        foreach (Transform child in GetComponentInChildren<Transform>())
        {
            OpenObject(child, comeInPosition, duration
                , delayBetweenObjectsForMexicanWaveEffect * child.GetSiblingIndex());
        }

    }
    
    /// <summary>
    /// open called 'outPos-window' 
    /// with mexican wave effect for childs
    /// WARNING: it needs to be called only when OpenWindow() is called
    /// </summary>
    /// <param name="comeInPosition"> window animation param </param>
    /// <param name="duration"> window animation param  </param>
    /// <param name="delayBetweenObjectsForMexicanWaveEffect">
    /// mexican wave effect's param
    /// </param>
    public virtual void OpenWindow(Vector3 comeInPosition, float duration,
        float delayBetweenObjectsForMexicanWaveEffect, Ease ease)
    {
        transform.DOComplete();
        gameObject.SetActive(true);
        if (GetComponent<CanvasGroup>() != null)
        {
            canvasGroup.alpha = 1;
        }

        
        foreach (Transform child in GetComponentInChildren<Transform>())
        {
            OpenObject(child, comeInPosition, duration
                , delayBetweenObjectsForMexicanWaveEffect * child.GetSiblingIndex(), ease);
        }
    }

    public void Open()
    {
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        gameObject.SetActive(true);
    }
    #endregion

    #region Methods to close window

    /// <summary>
    /// closes window
    /// </summary>
    public virtual void CloseWindow()
    {
        canvasGroup.DOFade(0, 1).OnComplete(() => gameObject.SetActive(false));
    }

    /// <summary>
    /// closes window
    /// </summary>
    public virtual void CloseWindow(float endValue, float duration)
    {
        canvasGroup.DOFade(endValue, duration).OnComplete(() => gameObject.SetActive(false));
    }
    /// <summary>
    /// closes window
    /// </summary>
    public virtual void CloseWindow(float endValue, float duration,float delay)
    {
        canvasGroup.DOFade(endValue, duration).SetDelay(delay).OnComplete(() => gameObject.SetActive(false));
    }

    public void Close()
    {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// closes window with 'comeOut' effect
    /// </summary>
    /// <param name="comeInPosition"> position where transform comes out </param>
    /// <param name="duration"> duration of animation </param>
    public virtual void CloseWindow(Vector3 comeInPosition, float duration)
    {
        transform.DOComplete();
        var originPos = transform.position;
        transform.DOMove(originPos + comeInPosition, duration)
            .SetEase(Ease.Linear).OnComplete(() =>
            {
                if (GetComponent<CanvasGroup>() != null)
                {
                    canvasGroup.alpha = 0;
                }

                transform.position = originPos;
                gameObject.SetActive(false);
            });
    }
    
    /// <summary>
    /// closes window with 'comeOut' effect
    /// </summary>
    /// <param name="comeInPosition"> position where transform comes out </param>
    /// <param name="duration"> duration of animation </param>
    public virtual void CloseWindow(Vector3 comeInPosition, float duration, bool overlay)
    {
        transform.DOComplete();
        var originPos = transform.position;
        transform.DOMove(originPos + comeInPosition, duration)
            .SetEase(Ease.Linear).OnComplete(() =>
            {
                if (GetComponent<CanvasGroup>() != null)
                {
                    canvasGroup.alpha = 0;
                }

                transform.position = originPos;

            });
    }

    /// <summary>
    /// closes window with 'comeOut' effect
    /// </summary>
    /// <param name="comeInPosition"> position where transform comes out </param>
    /// <param name="duration"> duration of animation </param>
    public virtual void CloseWindow(float delay, Vector3 comeInPosition, float duration)
    {
        transform.DOComplete();
        var originPos = transform.position;
        transform.DOMove(originPos + comeInPosition, duration).SetDelay(delay)
            .SetEase(Ease.Linear).OnComplete(() =>
            {
                if (GetComponent<CanvasGroup>() != null)
                {
                    canvasGroup.alpha = 0;
                }

                transform.position = originPos;
                gameObject.SetActive(false);
            });
    }

    public virtual void CloseWindow(GameObject killObject, Vector3 comeInPosition, float duration, bool overlay)
    {
        transform.DOComplete();
        var originPos = transform.position;
        transform.DOMove(originPos + comeInPosition, duration)
            .SetEase(Ease.Linear).OnComplete(() =>
            {
                transform.position = originPos;
                killObject.SetActive(false); 
                gameObject.SetActive(false);
            });
    }
    public virtual void closeObject(Transform thing , Vector3 comeInPosition, float duration)
    {
                transform.DOComplete();
                Vector3 originPos = thing.localPosition;
                thing.DOLocalMove(originPos + comeInPosition, duration).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            thing.localPosition = originPos;
                            if (thing.GetComponent<Image>())
                            {
                                
                            }

                        });
    }
    #endregion
}
