using UnityEngine;

public class ItemCameraController : MonoBehaviour
{
    [SerializeField]private Vector3[] itemsPoints;     // Координаты камеры для предметов
    [SerializeField]private Vector3 offset=new Vector3(0,0,3.3f);     // Смещения камеры предметов.

    public void LookAtItem(int id)
    {
        // id indexes itemsPoints directly, so it must match the shop item index.
        transform.localPosition=itemsPoints[id]-offset;
    }
}
