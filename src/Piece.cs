/*
 * A cut fruit half. AdjustProjector recomputes its projector's local position from the piece's
 * world position.
 */
using UnityEngine;

public class Piece : MonoBehaviour
{
    public Transform Projector;
    public Transform PieceObject;

    public void AdjustProjector(Vector3 piecePosition)
    {
        Projector.localPosition = ProjectorHelper.Adjust(Projector.localPosition, piecePosition);
    }
}
