// Stand-in for Path-o-logical UnityConstraints: components that keep their target and settings (global namespace, as one user does not import PathologicalGames).
using UnityEngine;

public class ConstraintBaseClass : MonoBehaviour { public Transform target; }

public class TransformConstraint : ConstraintBaseClass { public bool constrainPosition, constrainRotation; }

public class SmoothTransformConstraint : TransformConstraint { public float positionMaxSpeed; }

public class WorldTo2DCameraConstraint : TransformConstraint { public Camera targetCamera, orthoCamera; }

public class SmoothLookAtConstraint : ConstraintBaseClass { }
