/*
 * Base for every cuttable item. A swipe over the object calls OnFingerMove, which stores the swipe
 * event and runs CreatePieces, CreateExplosion, Sequel and Despawn in that order.
 * ForceProcessFruit runs the same steps without Sequel and without storing an event. In that case,
 * the directional pieces and the blot are skipped whenever fme is still null. Subclasses choose
 * the prefabs and call the shared helpers: ProcessPieces launches two halves, and ProcessExplosion
 * spawns a flat splash, a fan of ten particles around the swipe direction, and a swipe-scaled
 * blot.
 */
using PathologicalGames;
using UnityEngine;

public abstract class Fruit : MonoBehaviour
{
    public enum FruitType
    {
        APPLE,
        LEMON,
        BOMB,
        FREEZE,
        RAGE,
        DOUBLER
    }

    public Transform FruitTransform;
    public Transform ProjectorTransform;
    protected FruitType fruitType;
    protected Transform transformCached;
    protected GameObject gameObjectCached;

    /// <summary>
    /// The last swipe that cut this object. It stays null until a swipe has hit it, and the
    /// directional helpers return early in that case.
    /// </summary>
    protected FingerMotionEvent fme;

    /// <summary>
    /// Spawns the cut halves. It runs first in both cut paths, so it always sees the fruit at its
    /// current position.
    /// </summary>
    protected abstract void CreatePieces();
    /// <summary>
    /// Создает эффекты взрыва (насколько именно взорвался фрукт)
    /// </summary>
    protected abstract void CreateExplosion();
    /// <summary>
    /// Создает побочные эффекты после взрыва
    /// </summary>
    protected abstract void Sequel();

    protected virtual void Start()
    {
        transformCached = transform;
        gameObjectCached = gameObject;
    }

    void OnFingerMove(FingerMotionEvent e)
    {
        // Ignores swipes whose selected object is not this fruit's GameObject.
        if (e.Selection != gameObjectCached)
            return;

        // Stored before the steps run, because the explosion helpers and the subclass Sequel read
        // it.
        fme = e;

        CreatePieces();
        CreateExplosion();
        Sequel();
        Despawn();
    }

    public void ForceProcessFruit()
    {
        CreatePieces();
        CreateExplosion();
        Despawn();
    }

    protected virtual void Despawn()
    {
        PoolManager.Pools[Const.FRUITS].Despawn(transformCached);
    }

    protected void CreateDirectionalExplosion(string prefab)
    {
        if (fme == null)
        {
            return;
        }

        float currentAngle = Utils.GetAngle(fme.Finger.DeltaPosition.normalized);
        // The particles fan out within plus or minus DeltaAngleFruit degrees of the swipe's angle.
        float rotationAngle1 = currentAngle - Singleton<Preferences>.Instance.DeltaAngleFruit;
        float rotationAngle2 = currentAngle + Singleton<Preferences>.Instance.DeltaAngleFruit;

        // Spawned at the fruit's X and Y with Z reduced by 1.
        Vector3 picePosition = new Vector3(transformCached.position.x, transformCached.position.y, transformCached.position.z - 1f);
        float min = 1000f;
        float max = 8000f;
        float midMin = 0.5f;
        // Swipe speed is the squared finger delta clamped to 1000..8000. delta = (sqrMag - 1000) *
        // 0.5 / 8000, which ranges from 0 to 0.4375. For example, 5000 gives 0.25, so each impulse
        // is multiplied by 1.25.
        float sqrMag = Mathf.Clamp(fme.Finger.DeltaPosition.sqrMagnitude, min, max);

        float minSpeedFactor = ( midMin * min) / max;
        float speedFactor = ( sqrMag * midMin) / max;
        float delta = speedFactor - minSpeedFactor;

        for (int i = 0; i < 10; i++)
        {
            Transform piece = PoolManager.Pools[Const.ENVIRONMENT].Spawn(prefab, picePosition, Quaternion.identity);
            piece.localEulerAngles = new Vector3(0f, 0f, Random.Range(rotationAngle1, rotationAngle2));
            piece.GetComponent<Rigidbody>().velocity = Vector3.zero;
            // Each particle flies along its own rotated right axis with a random base impulse of 2
            // to 6.
            piece.GetComponent<Rigidbody>().AddForce(piece.right * Random.Range(2f, 6f) * (1f + delta), ForceMode.Impulse);
        }
    }

    protected float Angle(Vector3 a, Vector3 b)
    {
        // Returns the angle in degrees of the line from a to b. For example, b directly above a
        // gives 90 and b to the left gives 180.
        return Mathf.Atan2((b.y - a.y), (b.x - a.x)) * (180f / Mathf.PI);
    }

    protected void Blot(string prefab)
    {
        if (fme == null)
        {
            return;
        }

        Vector2 dirVector = fme.Finger.DeltaPosition.normalized;
        // The squared delta is divided by 3.5 and clamped to 500..3000, so blotScale lies in
        // 0.5..3. For example, 7000 gives 2000, which gives a scale of 2.
        float sqrMag = Mathf.Clamp(fme.Finger.DeltaPosition.sqrMagnitude / 3.5f, 500, 3000);
        float blotScale = sqrMag / 1000f;

        // The blot is pushed ahead of the fruit along the swipe direction by blotScale units.
        Vector3 offset = (Vector3)dirVector * blotScale;

        Vector3 blotPosition = transformCached.position + offset;
        // Z comes from BlotManager, so successive blots use different depths within 1..1.9.
        blotPosition.z = Singleton<BlotManager>.Instance.GetZPosition();

        Transform blot = PoolManager.Pools[Const.ENVIRONMENT].Spawn(prefab, blotPosition, Quaternion.identity);
        // Rotated to match the finger's movement from its previous position to its current one.
        blot.localEulerAngles = new Vector3(0f, 0f, Angle(fme.Finger.PreviousPosition, fme.Finger.Position));

        Vector3 scale = blot.transform.localScale;
        // Only X is stretched, to blotScale / 1.2 clamped to 1.5..3.5, while Y and Z keep the
        // prefab's scale. For example, blotScale 3 gives 2.5.
        scale.x = Mathf.Clamp(blotScale / 1.2f,  1.5f, 3.5f);

        blot.transform.localScale = scale;
    }

    protected void ProcessPieces(string prefab1, string prefab2)
    {
        // Both halves spawn at the fruit's position and rotation. Velocity is zeroed so that only
        // the impulses below set their motion.
        Transform piece1 = PoolManager.Pools[Const.FRUITS].Spawn(prefab1, transformCached.position, transformCached.rotation);
        piece1.GetComponent<Rigidbody>().velocity = Vector3.zero;
        piece1.GetComponent<Piece>().AdjustProjector(piece1.position);

        Transform piece2 = PoolManager.Pools[Const.FRUITS].Spawn(prefab2, transformCached.position, transformCached.rotation);
        piece2.GetComponent<Rigidbody>().velocity = Vector3.zero;
        piece2.GetComponent<Piece>().AdjustProjector(piece2.position);

        // Equal impulses up and to opposite sides, plus random spin, push the two halves apart.
        piece1.GetComponent<Rigidbody>().AddForce(new Vector3(0.3f, 0.7f) * 5f, ForceMode.Impulse);
        piece2.GetComponent<Rigidbody>().AddForce(new Vector3(-0.3f, 0.7f) * 5f, ForceMode.Impulse);
        piece1.GetComponent<Rigidbody>().AddTorque(Random.onUnitSphere * 5f, ForceMode.Impulse);
        piece2.GetComponent<Rigidbody>().AddTorque(Random.onUnitSphere * 5f, ForceMode.Impulse);
    }

    protected void ProcessExplosion(string flat, string splash, string bubble, string blot)
    {

        // The flat splash's Z is PARTICLE_SPLASH_FLAT plus a random offset of up to 0.09, so
        // overlapping splashes sit at slightly different depths.
        PoolManager.Pools[Const.PARTICLES].Spawn(flat, new Vector3(transformCached.position.x, transformCached.position.y,
                                                                    Const.PARTICLE_SPLASH_FLAT + Random.Range(0.001f, 0.09f)),
                                                     transformCached.rotation);
        CreateDirectionalExplosion(bubble);
        Blot(blot);
    }
}
