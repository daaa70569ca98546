/*
 * Animates a GameObject's transform, material colours or float properties, mesh vertex colours and
 * UV scroll speed from a list of curves sampled over a fixed duration. Bake caches components and
 * sums per-axis targets into serialized fields. InitAnimation, called from Awake, then adds
 * world-space start values, and it does nothing unless Bake has stored _transform. OnEnable
 * restarts the clock, and LateUpdate turns elapsed time into a 0–1 rate that UpdateAnimation
 * applies curve by curve, writing the transform once at the end. When a pass ends the object
 * either waits LoopInterval and repeats, or with AutoDisable is deactivated.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class FhCurveAnimation : FhEffect
{
    /// <summary>
    /// Each enabled entry drives one channel. For position and rotation, the last enabled entry's
    /// Local flag decides local or world space for the whole channel. ValueScale values of entries
    /// that share an axis add up into one target.
    /// </summary>
    public List<FhCurveInfo> CurveList = new List<FhCurveInfo>();
    public float Duration = 0.6f;
    /// <summary>
    /// When a pass ends, Repeat wins over AutoDisable; with neither set the object stays at its
    /// last sampled values.
    /// </summary>
    public bool Repeat = false;
    /// <summary>
    /// Gap in seconds before a repeated pass. During it the rate is negative and UpdateAnimation
    /// does nothing, so the end-of-curve state applied at the wrap holds.
    /// </summary>
    public float LoopInterval;
    public bool AutoDisable = true;
    /// <summary>
    /// These pick which UV component Bake adds for a TextureUv curve when the object has none.
    /// LineUv is checked first, and with neither set a plain FhUvAnimation is added.
    /// </summary>
    public bool TrailUv = false;
    public bool LineUv = false;
    /// <summary>
    /// When set, material curves start at zero fade strength and ramp to full over FadeDuration
    /// seconds; FadeOut ramps back down over the same time.
    /// </summary>
    public bool FadeInOut = false;
    public float FadeDuration = 0.05f;
    /// <summary>
    /// Seconds left in the current fade ramp, counted down only while a material curve is being
    /// updated.
    /// </summary>
    private float _fadeCount ;
    /// <summary>
    /// A 0 to 1 factor applied to material colour alpha and, inverted, to material float values.
    /// </summary>
    private float _fadeStrength;
    private bool _fadingIn;
    private bool _fadingOut;

    /// <summary>
    /// World position, captured in InitAnimation only when the position channel is not local.
    /// ClearAnimation restores it for world-space position curves.
    /// </summary>
    protected Vector3 _originalPosition;
    /// <summary>
    /// Per-frame result of the position curves. Axes that no curve touches keep the value copied
    /// from _targetPosition, which equals the starting value on those axes.
    /// </summary>
    protected Vector3 _currentTargetPosition;
    [SerializeField, HideInInspector]
    protected Vector3 _targetPosition;
    [SerializeField, HideInInspector]
    protected bool _hasPosAnimation;
    [SerializeField, HideInInspector]
    protected bool _hasPosAnimationX;
    [SerializeField, HideInInspector]
    protected bool _hasPosAnimationY;
    [SerializeField, HideInInspector]
    protected bool _hasPosAnimationZ;
    [SerializeField, HideInInspector]
    protected bool _isLocalPosition;
    [SerializeField, HideInInspector]
    protected Vector3 _originalLocalPosition;

    /// <summary>
    /// World rotation and its Euler form, captured in InitAnimation only when rotation curves are
    /// not local.
    /// </summary>
    protected Quaternion _originalRotation;
    protected Vector3 _originalEulerAngles;
    protected Quaternion _currentTargetRotation;
    /// <summary>
    /// Per-frame Euler result of the rotation curves, written to the transform after all curves
    /// have run.
    /// </summary>
    protected Vector3 _currentTargetEulerAngles;
    protected float _scaleCurveValue;

    [SerializeField, HideInInspector]
    protected Vector3 _originalLocalEulerAngles;
    [SerializeField, HideInInspector]
    protected Vector3 _targetEulerAngles;
    [SerializeField, HideInInspector]
    protected Quaternion _targetRotation;
    [SerializeField, HideInInspector]
    protected bool _hasRotAnimation;
    [SerializeField, HideInInspector]
    protected bool _hasRotAnimationX;
    [SerializeField, HideInInspector]
    protected bool _hasRotAnimationY;
    [SerializeField, HideInInspector]
    protected bool _hasRotAnimationZ;
    [SerializeField, HideInInspector]
    protected bool _isLocalRotation;
    [SerializeField, HideInInspector]
    protected Quaternion _originalLocalRotation;

    protected Vector3 _currentTargetScale;
    [SerializeField, HideInInspector]
    protected Vector3 _originalScale;
    [SerializeField, HideInInspector]
    protected Vector3 _targetScale;
    [SerializeField, HideInInspector]
    protected bool _hasScaleAnimation;
    [SerializeField, HideInInspector]
    protected bool _hasScaleAnimationX;
    [SerializeField, HideInInspector]
    protected bool _hasScaleAnimationY;
    [SerializeField, HideInInspector]
    protected bool _hasScaleAnimationZ;
    [SerializeField, HideInInspector]
    protected bool _isScaleMultiplier;

    /// <summary>
    /// Property name for each entry of _materials at the same index. An entry stays null when its
    /// material has none of the candidate names.
    /// </summary>
    private string[] _colorProperties;
    private string[] _floatProperties;

    /// <summary>
    /// Candidates are tried in this order, and the first name a material has is used.
    /// </summary>
    readonly string[] _possibleColorProperties = new string[] { "_Color", "_TintColor", "_EmisColor", };

    readonly string[] _possibleMaterialProperties = new string[] { "_DissolveFactor" };

    [SerializeField, HideInInspector]
    private MeshFilter[] _meshFilters;
    [SerializeField, HideInInspector]
    private Color[][] _meshColors;

    /// <summary>
    /// Time.time at the start of the current pass; it is set LoopInterval seconds ahead when a pass
    /// repeats.
    /// </summary>
    private float _startTime;
    private float _elapsedRate;
    /// <summary>
    /// Rebuilt by each material curve's setup, so a later material curve's list replaces an earlier
    /// one's.
    /// </summary>
    List<Material> _materials = new List<Material>();

    [SerializeField, HideInInspector]
    private FhUvAnimation _uvAnimation;
    [SerializeField, HideInInspector]
    private Renderer _renderer;
    [SerializeField, HideInInspector]
    private GameObject _gameObject;
    [SerializeField, HideInInspector]
    private Transform _transform;
    [SerializeField, HideInInspector]
    private Transform _transformParent;

    /// <summary>
    /// Runs after base Awake. InitAnimation relies on the fields that Bake serialized.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        InitAnimation();
    }

    /// <summary>
    /// Caches components, then computes targets from the current local pose. Baked targets follow
    /// changes to CurveList or the pose only when this runs again.
    /// </summary>
    public override void Bake()
    {
        base.Bake();
        _transform = transform;
        _transformParent = _transform.parent;
        _renderer = GetComponent<Renderer>();
        _gameObject = gameObject;
        _uvAnimation = GetComponent<FhUvAnimation>();
        InitAnimationBake();
    }

    /// <summary>
    /// Restarts the pass on every activation. With a start delay the renderer is hidden, and
    /// LateUpdate turns it back on at its first run.
    /// </summary>
    protected void OnEnable()
    {
        ResetAnimation();
        if (StartDelay > 0 && _renderer)
        {
            _renderer.enabled = false;
        }
    }

    /// <summary>
    /// Coroutine that ends a pass. If world simulation left the transform detached, it puts the
    /// transform back under its baked parent at the baked local pose and waits one frame before
    /// deactivating.
    /// </summary>
    protected IEnumerator DeactivateObject()
    {
        if (WorldSimulation && _transform.parent != _transformParent)
        {
            _transform.parent = _transformParent;
            _transform.localPosition = _originalLocalPosition;
            _transform.localRotation = _originalLocalRotation;
            yield return null;
        }
        _gameObject.SetActive(false);
    }

    /// <summary>
    /// The base call raises onBeingDisabled first; ClearAnimation then restores position and
    /// rotation.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        ClearAnimation();
    }


    /// <summary>
    /// Rebuilds all baked targets from scratch and fills local-space axes that have no curves from
    /// the current local pose. Example: local position (1, 2, 3) and one local position curve on X
    /// with ValueScale 5 give a target of (5, 2, 3), so X moves from 1 to 5 while Y and Z stay put.
    /// </summary>
    private void InitAnimationBake()
    {
        _targetEulerAngles = Vector3.zero;
        _hasRotAnimationX = false;
        _hasRotAnimationY = false;
        _hasRotAnimationZ = false;
        _hasRotAnimation = false;

        _targetPosition = Vector3.zero;
        _hasPosAnimationX = false;
        _hasPosAnimationY = false;
        _hasPosAnimationZ = false;
        _hasPosAnimation = false;

        _targetScale = Vector3.zero;
        _hasScaleAnimationX = false;
        _hasScaleAnimationY = false;
        _hasScaleAnimationZ = false;
        _hasScaleAnimation = false;

        _targetPosition = Vector3.zero;
        _targetScale = Vector3.zero;

        for (byte i = 0; i < CurveList.Count; i++)
        {
            InitAnimationBake(i);
        }
        // World-space axes are filled later, in InitAnimation.
        _originalLocalPosition = _transform.localPosition;
        if (_hasPosAnimation && _isLocalPosition)
        {
            if (!_hasPosAnimationX)
                _targetPosition.x = _originalLocalPosition.x;
            if (!_hasPosAnimationY)
                _targetPosition.y = _originalLocalPosition.y;
            if (!_hasPosAnimationZ)
                _targetPosition.z = _originalLocalPosition.z;
        }

        _originalLocalRotation = _transform.localRotation;
        _originalLocalEulerAngles = _transform.localEulerAngles;
        if (_hasRotAnimation && _isLocalRotation)
        {
            if (!_hasRotAnimationX)
                _targetEulerAngles.x = _originalLocalEulerAngles.x;
            if (!_hasRotAnimationY)
                _targetEulerAngles.y = _originalLocalEulerAngles.y;
            if (!_hasRotAnimationZ)
                _targetEulerAngles.z = _originalLocalEulerAngles.z;
            _targetRotation = Quaternion.Euler(_targetEulerAngles);
        }

        _originalScale = _transform.localScale;
        // Without Multiplier, untouched axes keep the original scale. With it they get factor 1,
        // which UpdateAnimation multiplies by the original scale, so they also stay unchanged.
        if (_hasScaleAnimation)
        {
            if (!_isScaleMultiplier)
            {
                if (!_hasScaleAnimationX)
                    _targetScale.x = _originalScale.x;
                if (!_hasScaleAnimationY)
                    _targetScale.y = _originalScale.y;
                if (!_hasScaleAnimationZ)
                    _targetScale.z = _originalScale.z;
            }
            else
            {
                if (!_hasScaleAnimationX)
                    _targetScale.x = 1;
                if (!_hasScaleAnimationY)
                    _targetScale.y = 1;
                if (!_hasScaleAnimationZ)
                    _targetScale.z = 1;
            }
        }
    }

    /// <summary>
    /// Adds one curve's contribution. Disabled and None curves add nothing, and material curves are
    /// set up at runtime instead.
    /// </summary>
    private void InitAnimationBake(int i)
    {
        if (!CurveList[i].Enabled) return;

        if (CurveList[i].AnimationType == FhCurveInfo.CurveType.None)
            return;

        if (CurveList[i].AnimationType == FhCurveInfo.CurveType.Position)
        {
            // Overwritten by every enabled position curve, so the last one decides the space for
            // all of them.
            _isLocalPosition = CurveList[i].Local;
            _hasPosAnimation = true;
           
            if (CurveList[i].X)
                _hasPosAnimationX = true;
            if (CurveList[i].Y)
                _hasPosAnimationY = true;
            if (CurveList[i].Z)
                _hasPosAnimationZ = true;
            // Two curves on the same axis add up: ValueScale 2 and 3 on X give a target X of 5.
            _targetPosition.x += CurveList[i].X ? CurveList[i].ValueScale : 0;
            _targetPosition.y += CurveList[i].Y ? CurveList[i].ValueScale : 0;
            _targetPosition.z += CurveList[i].Z ? CurveList[i].ValueScale : 0;
            return;
        }

        if (CurveList[i].AnimationType == FhCurveInfo.CurveType.Rotation)
        {
            _isLocalRotation = CurveList[i].Local;
            _hasRotAnimation = true;
            if (CurveList[i].X)
                _hasRotAnimationX = true;
            if (CurveList[i].Y)
                _hasRotAnimationY = true;
            if (CurveList[i].Z)
                _hasRotAnimationZ = true;
            _targetEulerAngles.x += CurveList[i].X ? CurveList[i].ValueScale : 0;
            _targetEulerAngles.y += CurveList[i].Y ? CurveList[i].ValueScale : 0;
            _targetEulerAngles.z += CurveList[i].Z ? CurveList[i].ValueScale : 0;
            return;
        }

        if (CurveList[i].AnimationType == FhCurveInfo.CurveType.Scale)
        {
            _isScaleMultiplier = CurveList[i].Multiplier;
            _hasScaleAnimation = true;
            if (CurveList[i].X)
                _hasScaleAnimationX = true;
            if (CurveList[i].Y)
                _hasScaleAnimationY = true;
            if (CurveList[i].Z)
                _hasScaleAnimationZ = true;
            _targetScale += new Vector3(CurveList[i].X ? CurveList[i].ValueScale : 0,
                                                    CurveList[i].Y ? CurveList[i].ValueScale : 0,
                                                    CurveList[i].Z ? CurveList[i].ValueScale : 0);
            return;
        }

        if (CurveList[i].AnimationType == FhCurveInfo.CurveType.TextureUv)
        {
            // Adds a UV component only when Bake found none on the object.
            if (_uvAnimation == null)
            {
                if (LineUv)
                    _uvAnimation = _gameObject.AddComponent<FhLineUvAnimation>();
                else if (TrailUv)
                    _uvAnimation = _gameObject.AddComponent<FhTrailUvAnimation>();
                else
                    _uvAnimation = _gameObject.AddComponent<FhUvAnimation>();
            }
        }

        else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.MeshColor)
        {
            if (CurveList[i].Recursive)
            {
                // Includes inactive children. MeshFilter.mesh gives each filter its own mesh
                // instance, and that instance's current vertex colours are cached here.
                _meshFilters = GetComponentsInChildren<MeshFilter>(true);
                _meshColors = new Color[_meshFilters.Length][];
                for (byte a = 0; a < _meshColors.Length; a++)
                {
                    _meshColors[a] = _meshFilters[a].mesh.colors;
                }
            }
            else
            {
                // Without Recursive, only this object's own MeshFilter is used.
                _meshFilters = new MeshFilter[1];
                _meshFilters[0] = GetComponent<MeshFilter>();
                _meshColors = new Color[1][];
                _meshColors[0] = _meshFilters[0].mesh.colors;
            }
        }
    }

    /// <summary>
    /// Runtime setup after Bake. It prepares material and mesh data per curve, fills world-space
    /// target axes from the current world pose, and seeds the per-frame targets so axes without
    /// curves hold their starting values.
    /// </summary>
    private void InitAnimation()
    {
        // Nothing has been baked yet, so there is nothing to set up.
        if (_transform == null) return;

        for (byte i = 0; i < CurveList.Count; i++)
        {
            InitAnimation(i);
        }

        if (_hasPosAnimation)
        {
            if (!_isLocalPosition)
            {
                // The world start pose is read here, when Awake runs, not at Bake.
                _originalPosition = _transform.position;
                if (!_hasPosAnimationX)
                    _targetPosition.x = _originalPosition.x;
                if (!_hasPosAnimationY)
                    _targetPosition.y = _originalPosition.y;
                if (!_hasPosAnimationZ)
                    _targetPosition.z = _originalPosition.z;
            }
            _currentTargetPosition = _targetPosition;
        }
        if (_hasRotAnimation)
        {
            if (!_isLocalRotation)
            {
                _originalRotation = _transform.rotation;
                _originalEulerAngles = _transform.eulerAngles;
                if (!_hasRotAnimationX)
                    _targetEulerAngles.x = _originalEulerAngles.x;
                if (!_hasRotAnimationY)
                    _targetEulerAngles.y = _originalEulerAngles.y;
                if (!_hasRotAnimationZ)
                    _targetEulerAngles.z = _originalEulerAngles.z;
                _targetRotation = Quaternion.Euler(_targetEulerAngles);
            }
            _currentTargetRotation = _targetRotation;
            _currentTargetEulerAngles = _targetEulerAngles;
        }

        if (_hasScaleAnimation)
        {
            // Seeded from the original scale so axes without scale curves keep it.
            _currentTargetScale = _originalScale;
        }
    }

    /// <summary>
    /// Only material colour, material property and mesh colour curves need work here. Marking the
    /// curve Initialized stops UpdateAnimation from calling this again for it.
    /// </summary>
    private void InitAnimation(int i)
    {
        if (!CurveList[i].Enabled) return;

        if (CurveList[i].AnimationType == FhCurveInfo.CurveType.None)
            return;
        else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.Position)
        {

        }
        else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.Rotation)
        {

        }
        else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.Scale)
        {

        }
        else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.MaterialColor
                      || CurveList[i].AnimationType == FhCurveInfo.CurveType.MaterialProperty)
        {
            if (CurveList[i].Recursive)
            {
                // Every renderer in the hierarchy, inactive ones included, contributes all its
                // material slots. Renderer.materials hands back per-renderer material instances,
                // so edits do not touch shared material assets.
                Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
                _materials = new List<Material>();
                for (byte a = 0; a < renderers.Length; a++)
                {
                    for (byte ma = 0; ma < renderers[a].materials.Length; ma++)
                        _materials.Add(renderers[a].materials[ma]);
                }
                // Only the array for this curve's type is allocated, sized to match _materials
                // index for index.
                if (CurveList[i].AnimationType == FhCurveInfo.CurveType.MaterialColor) _colorProperties = new string[_materials.Count]; else _floatProperties = new string[_materials.Count];
                for (byte a = 0; a < _materials.Count; a++)
                {
                    if (CurveList[i].AnimationType == FhCurveInfo.CurveType.MaterialColor)
                    {
                        for (byte b = 0; b < _possibleColorProperties.Length; b++)
                        {
                            if (_materials[a].HasProperty(_possibleColorProperties[b]))
                            {
                                _colorProperties[a] = _possibleColorProperties[b];
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (byte mp = 0; mp < _possibleMaterialProperties.Length; mp++)
                        {
                            if (_materials[a].HasProperty(_possibleMaterialProperties[mp]))
                            {
                                _floatProperties[a] = _possibleMaterialProperties[mp];
                                break;
                            }
                        }
                    }
                        
                }
            }
            else
            {
                // Same name lookup as the recursive branch, over materials read from the cached
                // renderer only.
                _materials = new List<Material>();
                for (byte m = 0; m < _renderer.materials.Length; m++)
                {
                    for (byte ma = 0; ma < _renderer.materials.Length; ma++)
                    {
                        _materials.Add(_renderer.materials[ma]);
                    }
                }
                if (CurveList[i].AnimationType == FhCurveInfo.CurveType.MaterialColor) _colorProperties = new string[_materials.Count]; else _floatProperties = new string[_materials.Count];
                for (byte a = 0; a < _materials.Count; a++)
                {
                    if (CurveList[i].AnimationType == FhCurveInfo.CurveType.MaterialColor)
                    {
                        for (byte b = 0; b < _possibleColorProperties.Length; b++)
                        {
                            if (_materials[a].HasProperty(_possibleColorProperties[b]))
                            {
                                _colorProperties[a] = _possibleColorProperties[b];
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (byte mp = 0; mp < _possibleMaterialProperties.Length; mp++)
                        {
                            if (_materials[a].HasProperty(_possibleMaterialProperties[mp]))
                            {
                                _floatProperties[a] = _possibleMaterialProperties[mp];
                                break;
                            }
                        }
                    }
                }
            }
        }
        else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.TextureUv)
        {

        }
        else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.MeshColor)
        {
            // Unity serializes no arrays of arrays, so the baked colours are read again here.
            _meshColors = new Color[_meshFilters.Length][];
            // Relies on _meshFilters having been serialized by Bake.
            for (byte a = 0; a < _meshColors.Length; a++)
                _meshColors[a] = _meshFilters[a].mesh.colors;
        }
        CurveList[i].Initialized = true;

    }

    /// <summary>
    /// Starts a new pass. Under world simulation it detaches the transform, and the parent setter
    /// keeps the world pose. It then resets the clock and the fade state.
    /// </summary>
    private void ResetAnimation()
    {
        if (_transform == null) return;

        if (WorldSimulation)
            _transform.parent = null;

        _startTime = Time.time;
        _elapsedRate = 0;

        // With FadeInOut the material fade starts from zero strength; otherwise it stays at full
        // strength.
        if (FadeInOut)
        {
            _fadeStrength = 0;
            _fadingIn = true;
        }
        else
        {
            _fadeStrength = 1;
        }
        _fadingOut = false;
        _fadeCount = FadeDuration;

        for (byte i = 0; i < CurveList.Count; i++)
        {
            if (!CurveList[i].Enabled) continue;

            if (CurveList[i].AnimationType == FhCurveInfo.CurveType.None)
                continue;
            else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.Position)
            {

            }
            else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.Rotation)
            {

            }
            else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.Scale)
            {

            }
            else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.MaterialColor
                          || CurveList[i].AnimationType == FhCurveInfo.CurveType.MaterialProperty)
            {

            }
            else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.TextureUv)
            {

            }
            else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.MeshColor)
            {

            }

        }
    }

    /// <summary>
    /// Returns channels to their start. Position and rotation go back to the saved pose, in the
    /// space given by each curve's Local flag. Scale and material values are left alone and UV
    /// offsets are reset. The cached mesh colour arrays are set to FromColor and reach the meshes
    /// at their next update. This runs on disable and at every repeat wrap.
    /// </summary>
    private void ClearAnimation()
    {
        if (_transform == null) return;

        for (byte i = 0; i < CurveList.Count; i++)
        {
            if (!CurveList[i].Enabled) continue;

            if (CurveList[i].AnimationType == FhCurveInfo.CurveType.None)
                continue;
            else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.Position)
            {
                if (CurveList[i].Local)
                {
                    _transform.localPosition = _originalLocalPosition;
                }
                else
                {
                    _transform.position = _originalPosition;
                }
            }
            else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.Rotation)
            {
                if (CurveList[i].Local)
                {
                    _transform.localRotation = _originalLocalRotation;
                }
                else
                {
                    _transform.rotation = _originalRotation;
                }
            }
            else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.Scale)
            {

            }
            else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.MaterialColor
                          || CurveList[i].AnimationType == FhCurveInfo.CurveType.MaterialProperty)
            {

            }
            else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.TextureUv)
            {
                _uvAnimation.ResetUvs();
            }
            else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.MeshColor)
            {
                for (int a = 0; a < _meshColors.Length; a++)
                {
                    for (int b = 0; b < _meshColors[a].Length; b++)
                    {
                        _meshColors[a][b] = CurveList[i].FromColor;
                    }
                }
            }

        }
    }

    /// <summary>
    /// Runs each frame after Update: shows the renderer if it is hidden, then converts elapsed time
    /// into the pass rate.
    /// </summary>
    void LateUpdate()
    {
        if ((_renderer != null) && !_renderer.enabled)
        {
            _renderer.enabled = true;
        }

        // Example: Duration 0.6 and 0.3 s since _startTime give 0.5. During a loop gap _startTime
        // is in the future, so the rate is negative.
        _elapsedRate = (Time.time - _startTime) / Duration;
        if (_elapsedRate >= 1f)
        {
            if (Repeat)
            {
                // Restores the start pose and schedules the next pass LoopInterval seconds ahead.
                // It then applies the curves' end values at rate 1, so those hold through the gap.
                ClearAnimation();
                _startTime = Time.time + LoopInterval;
                _elapsedRate = 0;
                UpdateAnimation(1);
            }
            else if (AutoDisable)
            {
                // Deactivation goes through the coroutine so a detached transform is reparented
                // first.
                StartCoroutine(DeactivateObject());
            }
            // No update runs on this frame, so a non-repeating pass keeps its last sampled values
            // rather than the rate-1 ones.
            return;
        }
        UpdateAnimation(_elapsedRate);
    }

    /// <summary>
    /// Applies all enabled curves at one rate. A negative rate, which LateUpdate produces only
    /// during a loop gap, leaves everything unchanged.
    /// </summary>
    private void UpdateAnimation(float elapsedRate)
    {
        if (elapsedRate < 0) return;

        for (byte i = 0; i < CurveList.Count; i++)
        {
            if (!CurveList[i].Enabled) continue;

            // Curve value at this rate. The interpolations below use Mathf.Lerp and Color.Lerp,
            // which clamp it to 0–1.
            float strength = CurveList[i].AnimationCurve.Evaluate(elapsedRate);

            // Only TextureUv and None curves are scaled here. Transform curves already have
            // ValueScale in their baked targets, and colour curves use FromColor and ToColor.
            // Example: a UV curve value of 0.5 with ValueScale 4 gives a scroll speed of 2.
            if ((CurveList[i].AnimationType != FhCurveInfo.CurveType.MaterialColor)
                && (CurveList[i].AnimationType != FhCurveInfo.CurveType.MaterialProperty)
                && (CurveList[i].AnimationType != FhCurveInfo.CurveType.MeshColor)
                && (CurveList[i].AnimationType != FhCurveInfo.CurveType.Scale)
                && (CurveList[i].AnimationType != FhCurveInfo.CurveType.Position)
                && (CurveList[i].AnimationType != FhCurveInfo.CurveType.Rotation))
            {
                strength *= CurveList[i].ValueScale;
            }

            // Lazy setup for curves not yet initialized, such as ones added after Awake.
            if (!CurveList[i].Initialized) InitAnimation(i);


            if (CurveList[i].AnimationType == FhCurveInfo.CurveType.None)
                continue;
            else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.Position)
            {
                // The space comes from the channel-wide flag, not from this curve's Local.
                // Strength 0 gives the start value and 1 the target: start X 1, target 5 and
                // strength 0.25 give 2.
                if (_isLocalPosition)
                {
                    if (CurveList[i].X)
                        _currentTargetPosition.x = Mathf.Lerp(_originalLocalPosition.x, _targetPosition.x, strength);
                    if (CurveList[i].Y)
                        _currentTargetPosition.y = Mathf.Lerp(_originalLocalPosition.y, _targetPosition.y, strength);
                    if (CurveList[i].Z)
                        _currentTargetPosition.z = Mathf.Lerp(_originalLocalPosition.z, _targetPosition.z, strength);
                }
                else
                {
                    if (CurveList[i].X)
                        _currentTargetPosition.x = Mathf.Lerp(_originalPosition.x, _targetPosition.x, strength);
                    if (CurveList[i].Y)
                        _currentTargetPosition.y = Mathf.Lerp(_originalPosition.y, _targetPosition.y, strength);
                    if (CurveList[i].Z)
                        _currentTargetPosition.z = Mathf.Lerp(_originalPosition.z, _targetPosition.z, strength);
                }
            }
            else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.Rotation)
            {
                // Euler angles are lerped per axis, so going from 350 to 10 at strength 0.5 gives
                // 180, not 0.
                if (_isLocalRotation)
                {
                    if (CurveList[i].X)
                        _currentTargetEulerAngles.x = Mathf.Lerp(_originalLocalEulerAngles.x, _targetEulerAngles.x, strength);
                    if (CurveList[i].Y)
                        _currentTargetEulerAngles.y = Mathf.Lerp(_originalLocalEulerAngles.y, _targetEulerAngles.y, strength);
                    if (CurveList[i].Z)
                        _currentTargetEulerAngles.z = Mathf.Lerp(_originalLocalEulerAngles.z, _targetEulerAngles.z, strength);
                }
                else
                {
                    if (CurveList[i].X)
                        _currentTargetEulerAngles.x = Mathf.Lerp(_originalEulerAngles.x, _targetEulerAngles.x, strength);
                    if (CurveList[i].Y)
                        _currentTargetEulerAngles.y = Mathf.Lerp(_originalEulerAngles.y, _targetEulerAngles.y, strength);
                    if (CurveList[i].Z)
                        _currentTargetEulerAngles.z = Mathf.Lerp(_originalEulerAngles.z, _targetEulerAngles.z, strength);
                }
            }
            else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.Scale)
            {
                // With Multiplier the end value is the original times the target. Original 2,
                // factor 1.5 and strength 0.5 give 2.5, ending at 3.
                if (CurveList[i].X)
                    _currentTargetScale.x = Mathf.Lerp(_originalScale.x, CurveList[i].Multiplier ? _originalScale.x * _targetScale.x : _targetScale.x, strength);
                if (CurveList[i].Y)
                    _currentTargetScale.y = Mathf.Lerp(_originalScale.y, CurveList[i].Multiplier ? _originalScale.y * _targetScale.y : _targetScale.y, strength);
                if (CurveList[i].Z)
                    _currentTargetScale.z = Mathf.Lerp(_originalScale.z, CurveList[i].Multiplier ? _originalScale.z * _targetScale.z : _targetScale.z, strength);
            }
            else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.MaterialColor
                         || CurveList[i].AnimationType == FhCurveInfo.CurveType.MaterialProperty)
            {
                // The fade clock advances once for each material curve processed this frame.
                if (_fadingIn || _fadingOut)
                {
                    _fadeCount -= Time.deltaTime;
                }
                if (_fadingIn)
                {
                    // Fade in: FadeDuration 0.05 with 0.025 s gone leaves _fadeCount at 0.025 and
                    // strength at 0.5. Once the count reaches zero, fading in stops at strength 1.
                    _fadeStrength = Mathf.Min(Mathf.Lerp(0, 1, 1 - _fadeCount / FadeDuration), 1);
                }
                if (_fadingOut)
                {
                    // Fade out mirrors this from 1 down to 0 and then stays at 0, since _fadingOut
                    // is cleared only by ResetAnimation.
                    _fadeStrength = Mathf.Max(0, Mathf.Lerp(1, 0, 1 - _fadeCount / FadeDuration));
                }
                if (_fadeCount <= 0)
                {
                    _fadingIn = false;
                }

                if (CurveList[i].AnimationType == FhCurveInfo.CurveType.MaterialColor)
                {
                    Color color = Color.Lerp(CurveList[i].FromColor,
                                                            CurveList[i].ToColor,
                                                            strength);
                    // Only the alpha of the colour carries the fade.
                    color.a *= _fadeStrength;
                    for (byte a = 0; a < _materials.Count; a++)
                    {
                        _materials[a].SetColor(_colorProperties[a], color);
                    }
                }
                else
                {
                    for (byte a = 0; a < _materials.Count; a++)
                    {
                        // With FadeInOut the value is scaled by 1 minus the fade strength: the
                        // full curve value while faded out and 0 at full strength.
                        _materials[a].SetFloat(_floatProperties[a], FadeInOut ? strength * (1 - _fadeStrength) : strength);
                    }
                }
            }
            else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.TextureUv)
            {
                // The X and Y flags pick which UV axes get the scaled curve value; the other axis
                // gets speed 0.
                if (_uvAnimation == null) continue;
                _uvAnimation.UpdateEffectSpeed(CurveList[i].X ? strength : 0,
                                                             CurveList[i].Y ? strength : 0);
            }
            else if (CurveList[i].AnimationType == FhCurveInfo.CurveType.MeshColor)
            {
                // Every vertex of every mesh gets the same colour. The arrays are assigned back
                // because Mesh.colors hands out a copy, and changes take effect only on
                // assignment.
                var color = Color.Lerp(CurveList[i].FromColor,
                                                        CurveList[i].ToColor,
                                                        strength);
                for (int a = 0; a < _meshColors.Length; a++)
                {
                    for (int b = 0; b < _meshColors[a].Length; b++)
                    {
                        _meshColors[a][b] = color;
                    }
                }
                for (int a = 0; a < _meshFilters.Length; a++)
                {
                    _meshFilters[a].mesh.colors = _meshColors[a];
                }
            }
        }

        // Transform channels are written once, after all curves have updated their axes.
        if (_hasPosAnimation)
        {
            if (_isLocalPosition)
            {
                _transform.localPosition = _currentTargetPosition;
            }
            else
            {
                _transform.position = _currentTargetPosition;
            }
        }
        if (_hasRotAnimation)
        {
            if (_isLocalRotation)
            {
                _transform.localEulerAngles = _currentTargetEulerAngles;
            }
            else
            {
                _transform.eulerAngles = _currentTargetEulerAngles;
            }
        }
        if (_hasScaleAnimation)
        {
            _transform.localScale = _currentTargetScale;
        }
    }

    /// <summary>
    /// Helpers for editing CurveList. Baked targets reflect the change only after Bake runs again,
    /// while material and mesh curves are set up lazily.
    /// </summary>
    public void ClearAllCurves()
    {
        CurveList.Clear();
    }

    public void AddCurve()
    {
        CurveList.Add(new FhCurveInfo());
    }

    public void RemoveCurve(int index)
    {
        // Throws for an index outside the list, as List.RemoveAt does.
        CurveList.RemoveAt(index);
    }

    /// <summary>
    /// Starts the fade-out only on an active object, since Unity cannot run coroutines on an
    /// inactive one.
    /// </summary>
    public override void FadeOut()
    {
        if (gameObject.activeInHierarchy)
            StartCoroutine(RunFadeOut());
    }

    /// <summary>
    /// Ramps the material fade to zero, waits twice FadeDuration, then deactivates the object
    /// through the reparenting coroutine. Without material curves the fade state has no visible
    /// effect.
    /// </summary>
    IEnumerator RunFadeOut()
    {
        _fadingOut = true;
        _fadeCount = FadeDuration;
        yield return new WaitForSeconds(FadeDuration * 2);
        StartCoroutine(DeactivateObject());
    }
}
