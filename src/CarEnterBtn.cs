using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The HUD's car button. On foot next to a car it seats the player in the car; in a car it puts
/// the player out beside it.
/// </summary>
[RequireComponent(typeof(Button))]
public class CarEnterBtn : MonoBehaviour
{
    public static CarEnterBtn inst;

    public float reach = 4;
    public UnityEvent<CharLife, CarLife> OnGetInTheCar = new UnityEvent<CharLife, CarLife>();
    public UnityEvent<CharLife, CarLife> OnGetOutTheCar = new UnityEvent<CharLife, CarLife>();

    CarLife _car;

    void Awake()
    {
        inst = this;
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    /// <summary>
    /// The car the player is in, or null on foot.
    /// </summary>
    public Transform GetTargetCar()
    {
        return _car ? _car.transform : null;
    }

    void OnClick()
    {
        var player = CharParameters.inst;
        var carCamera = Camera.main.transform.root.GetComponent<RCC_Camera>();
        if (_car)
        {
            var car = _car;
            _car = null;
            player.transform.position = car.transform.position - car.transform.right * 2;
            player.gameObject.SetActive(true);
            carCamera.playerCar = null;
            OnGetOutTheCar.Invoke(player.GetComponent<CharLife>(), car);
            return;
        }
        foreach (var car in FindObjectsOfType<CarLife>())
        {
            if (Vector3.Distance(car.transform.position, player.transform.position) <= reach)
            {
                _car = car;
                player.gameObject.SetActive(false);
                carCamera.playerCar = car.transform;
                OnGetInTheCar.Invoke(player.GetComponent<CharLife>(), car);
                return;
            }
        }
    }
}
