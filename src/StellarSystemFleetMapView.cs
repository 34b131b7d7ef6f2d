/*
 * Draws one fleet on the stellar-system map and keeps its transform in step with the fleet view
 * model. Binding places the view straight away. Each executed NextStep compares the last-step
 * position with the current one and picks a move: an instant snap with trails reset when the star
 * system changes, or a timed glide otherwise. Glides are per-frame UniRx subscriptions held in
 * oldAssign, so starting one cancels the one before it. Every frame, Update redraws the path line
 * toward the target or the jump point, and the camera is re-centred as the fleet moves.
 */
using UnityEngine;
using System.Collections;
using System;
using UniRx;

public class StellarSystemFleetMapView : StellarSystemFleetMapViewViewBase
{
    /// <summary>
    /// Tinted with the owning faction's colour in AfterBind.
    /// </summary>
    public SpriteRenderer[] fleetSprites;
    public TrailRenderer[] Trails;
    public CameraMapMover CameraMover;
    public GameRootManagerView GameRootManagerView;
    public NavigationView NavigationView;

    /// <summary>
    /// Subscription of the glide in progress, or null. It is disposed before any new move so that
    /// two glides never write the transform at once.
    /// </summary>
    private IDisposable oldAssign;
    /// <summary>
    /// Set in Awake from a component on the same object; when that component is absent, Update
    /// draws no path.
    /// </summary>
    private PathDrawer pathDrawer;

    public override void Awake()
    {
        base.Awake();
        pathDrawer = GetComponent<PathDrawer>();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        CameraMover.CenterOnTarget(transform);
    }

    public override void AfterBind()
    {
        base.AfterBind();

        // FractionColors is indexed by the faction's SkinId, so SkinId must be a valid index into
        // it.
        fleetSprites.ForEach(fleetSprite => fleetSprite.color = GlobalColorsHolder.Instance.FractionColors[Fleet.Faction.SkinId]);
        CameraMover.CenterOnTarget(transform);
        SetPosition();
    }
    public override void NextStepExecuted()
    {
        base.NextStepExecuted();
        UpdatePosition();
    }

    public override void CurrentPositionChanged(FleetPosition value)
    {
        base.CurrentPositionChanged(value);
        // Only a view still sitting at the origin is snapped into place here; once it has been
        // placed, moves come from UpdatePosition on NextStep.
        if (Vector3.zero == transform.localPosition)
            SetPosition();
    }

    public override void Update()
    {
        base.Update();

        // Despite its name this is the world position, and it is where the drawn line starts.
        var localPosition = transform.position;
        // The later else pairs with this outer test, so when there is no target the line collapses
        // to a single point at the fleet.
        if (pathDrawer != null && Fleet.TargetPosition != null)
            if (Fleet.CurrentPosition.StellarSystem == Fleet.TargetPosition.StellarSystem)
            {
                var fleetCoordinates = Fleet.TargetPosition.GetFleetCoordinates();
                pathDrawer.UpdateLine(PathDrawer.Mode.MOVE, localPosition, fleetCoordinates);
            }
            else
            {
                var jumpPoint = Fleet.CurrentPosition.StellarSystem.GetJumpPoint(Fleet.TargetPosition.StellarSystem);
                pathDrawer.UpdateLine(PathDrawer.Mode.MOVE, localPosition, jumpPoint);
            }
        else if (pathDrawer != null)
            pathDrawer.UpdateLine(PathDrawer.Mode.MOVE, localPosition, localPosition);
    }

    /// <summary>
    /// Holds every trail's time at -1 for half a second, then gives the trails a time back. It is
    /// started when the fleet jumps between systems.
    /// </summary>
    private IEnumerator ResetTrails()
    {
        // After the loop this holds the last trail's time, and that one value is restored to all
        // trails. With no trails, nothing changes.
        var oldTime = 0f;
        foreach (var trail in Trails)
        {
            oldTime = trail.time;
            trail.time = -1;
        }
        yield return new WaitForSeconds(0.5f);
        foreach (var trail in Trails)
            trail.time = oldTime;
    }

    /// <summary>
    /// A body being orbited takes priority over space coordinates. A null position, or a zero
    /// SpacePosition with no body, leaves the transform where it is.
    /// </summary>
    private void SetPosition()
    {
        if (Fleet.CurrentPosition != null && Fleet.CurrentPosition.ExplorableBody != null)
            transform.position = Fleet.CurrentPosition.GetBodyCoordinates();
        else if (Fleet.CurrentPosition != null && Fleet.CurrentPosition.SpacePosition != Vector3.zero)
            transform.position = Fleet.CurrentPosition.SpacePosition;
    }

    private void UpdatePosition()
    {
        if (oldAssign != null)
            oldAssign.Dispose();
        // With no current position, the old glide is still cancelled, but nothing moves and the
        // camera is not re-centred.
        if (Fleet.CurrentPosition == null) return;
        var old = Fleet.LastStepPosition;
        //в сменой звезд
        if (old != null && Fleet.CurrentPosition.StellarSystem != old.StellarSystem)
        {
            if (oldAssign != null)
                oldAssign.Dispose();
            
            // A change of star system is a snap, not a glide: the trails are paused and the view
            // jumps to the new fleet coordinates.
            StartCoroutine(ResetTrails());
            transform.position = Fleet.CurrentPosition.GetFleetCoordinates();
            GameRootManagerView.Stop();
        }
        //не летает вокруг планет
        else if (Fleet.CurrentPosition.ExplorableBody == null)
            //вылет из планетарки
            if (Fleet.CurrentPosition.ExplorableBody == null && old != null && old.ExplorableBody != null)
            {
                // Both open-space cases, leaving a body or moving between points, glide to
                // SpacePosition.
                var finalPosition = (Fleet.CurrentPosition.SpacePosition);
                SmoothMoveTo(finalPosition);
            }
            //между звезд
            else
            {
                var finalPosition = (Fleet.CurrentPosition.SpacePosition);
                SmoothMoveTo(finalPosition);
            }
        //летает вокруг планеты
        else if (old != null && Fleet.CurrentPosition.ExplorableBody == old.ExplorableBody)
        {
            // While orbiting the same body, the fleet glides to the new body coordinates.
            var finalPosition = Fleet.CurrentPosition.GetBodyCoordinates();
            SmoothMoveTo(finalPosition);
        }
        else if (old != null && Fleet.CurrentPosition.ExplorableBody != null && old.ExplorableBody == null)
        {
            // Arriving at a body from open space glides in and switches the travel screen to
            // SHIPS. Cases that match no branch leave the transform unchanged, such as going
            // straight from one body to another, or a null last-step position together with a
            // body.
            var finalPosition = Fleet.CurrentPosition.GetBodyCoordinates();
            SmoothMoveTo(finalPosition);
            GameRootManagerView.Stop();
            NavigationView.TravelRoot.mode = TravelScreenMode.SHIPS;
        }

        // During a glide this centres on the start point; the glide itself re-centres on every
        // frame.
        if (CameraMover != null)
            CameraMover.CenterOnTarget(transform.position);
    }

    /// <summary>
    /// Moves the view in a straight line from its current position to finalPosition over
    /// Consts.ONE_TURN_TRANSMISSION_REAL_TIME seconds, driven by this view's per-frame update
    /// stream.
    /// </summary>
    private void SmoothMoveTo(Vector3 finalPosition)
    {
        var time = 0f;
        var initialPosition = transform.position;
        if (oldAssign != null)
            oldAssign.Dispose();
        // TakeWhile checks the elapsed time before each frame's step, so the last step can push
        // time past the duration. Vector3.Lerp clamps t at 1, so the glide still ends exactly on
        // finalPosition. Example: with a duration of 2 and 1 s elapsed, t is 0.5 and the fleet is
        // halfway.
        oldAssign = UpdateAsObservable()
            .TakeWhile(x => time < Consts.ONE_TURN_TRANSMISSION_REAL_TIME)
            .Subscribe(x =>
        {
            time += Time.deltaTime;
            // Each frame turns the facing a deltaTime fraction of the way toward the remaining
            // direction, so the heading eases round instead of snapping.
            transform.LookAt(transform.position + Vector3.Lerp(transform.forward, finalPosition - transform.position, Time.deltaTime));
            transform.position = Vector3.Lerp(initialPosition, finalPosition, time / Consts.ONE_TURN_TRANSMISSION_REAL_TIME);
            if (CameraMover != null)
                CameraMover.CenterOnTarget(transform.position);
        })
            .DisposeWith(this);
    }


}
