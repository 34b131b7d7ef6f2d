using UniRx;
using UnityEngine;

// Экран, показываемый на загрузке уровня
public class LoadingScreen : LevelLoaderView
{
    public UILabel Label;

    /// <summary>
    ///     Which layers should we disable
    /// </summary>
    public string[] layersToDisable = new[] {"Everything"};

    private LayerMask _oldMask;

    private bool _areLayersDisabled;
    public Sprite[] Sprites;
    public UI2DSprite Sprite;

    public override void OnEnable() 
    {
        base.OnEnable();
        // Random.Range with ints excludes the maximum, so the index is 0..Length-1. An empty
        // Sprites array throws here.
        Sprite.sprite2D = Sprites[Random.Range(0, Sprites.Length)];
    }
    public override void Bind()
    {
        base.Bind();

        // Layers are restored when progress reaches exactly 1, the finished value.
        Model._Progress.Subscribe(_Progress_PropertyChanged);
    }

    private void _Progress_PropertyChanged(float value)
    {
        // Если ПРогресс полный, то возвращаем обратно слои
        if (value == 1 && Camera.main != null)
            Camera.main.cullingMask = _oldMask;
    }

    // Пока грузится экран, отключаем рендер слоёв
    public override void Update()
    {
        // Runs once, on the first frame that has a main camera. The flag keeps _oldMask as the
        // original mask so the restore returns it.
        if (!_areLayersDisabled && Camera.main != null)
        {
            _areLayersDisabled = true;
            _oldMask = Camera.main.cullingMask;
            for (var i = 0; i < layersToDisable.Length; i++)
            {
                // NameToLayer returns -1 for an unknown name, and & 0x1F turns that into 31. This
                // also keeps the shift within 0..31.
                Camera.main.cullingMask &= ~(1 << ((LayerMask.NameToLayer(layersToDisable[i]) & 0x1F)));
            }
        }

        if (Label != null)
            Label.text = string.Empty + Model.Progress;
    }
}


public abstract class LevelLoaderView : View<LevelLoadViewModel>
{
    public override void Bind()
    {
        // Subclasses react through the ProgressChanged and StatusChanged overrides.
        ViewBindings.BindProperty(this, Model._Status, StatusChanged, true);
        ViewBindings.BindProperty(this, Model._Progress, ProgressChanged, true);
        // The load coroutine runs on GameManager.Instance, so it depends on that object's
        // lifetime, not on this view's.
        GameManager.Instance.StartCoroutine(GameManager.Load());
    }

    protected virtual void ProgressChanged(float progressValue)
    {
    }

    protected virtual void StatusChanged(string statusMessage)
    {
    }

    public override ViewModel CreateModel()
    {
        // Every loader view binds to the same shared GameManager.Progress object.
        return GameManager.Progress;
    }

    protected override void InitializeViewModel(LevelLoadViewModel viewViewModel)
    {
    }
}

public abstract class View<TModel> : ViewBase where TModel : ViewModel, new()
{
    /// <summary>
    ///     Gets or sets the current model
    /// </summary>
    public TModel Model
    {
        // Null if the stored ViewModel is not a TModel.
        get { return ViewModelObject as TModel; }
        set { ViewModelObject = value; }
    }


    /// <summary>
    ///     Gets the actual type of the view model.
    /// </summary>
    public override System.Type ViewModelType
    {
        get { return typeof (TModel); }
    }


    /// <summary>
    ///     Internally initializes the view model.
    /// </summary>
    /// <param name="model">The model.</param>
    protected sealed override void InitializeViewModel(ViewModel model)
    {
        // Routes the untyped call to the typed overload. It is sealed so subclasses override only
        // the typed one.
        InitializeViewModel(model as TModel);
    }


    /// <summary>
    ///     Initializes the view model.
    /// </summary>
    protected virtual void InitializeViewModel(TModel viewModel)
    {
    }
}
