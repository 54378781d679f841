using UnityEngine;

public class MapPoint : MonoBehaviour {
    [SerializeField]float staticX, staticY, staticZ;    // Координаты в которых будет указатель карты (указатели не должны вращаться)
    [SerializeField]bool isYStatic;                     // Вращается ли указатель карты по оси Y?
    private void Update()
    {
        // Locks X and Z each frame; Y either stays fixed or keeps its current value.
        transform.rotation = Quaternion.Euler(staticX, isYStatic ? staticY : transform.rotation.eulerAngles.y, staticZ);
    }
}
