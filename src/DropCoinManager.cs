/*
 * Singleton that turns enemy drops into fly-to-UI effects. Coins split a floor-scaled value across
 * the requested count; energy pots just fly.
 */
using UnityEngine;

public class DropCoinManager : MonoBehaviour {
    public static DropCoinManager instance;
    public Transform orginCoin;
    private Transform coin;

    void Awake()
    {
        instance = this;
    }

    //随机生成金币
    public void SpawnCoins(int _num, Vector3 _position)
    {
        double _totalCoinValue = 0;
        double _killZOmbieValue = Extension.GoldCoinOutput(10, CommonDefine.CurrentFloor + 1);
        // The value is one hundredth of the kill output, with a floor of 5. Example: an output of
        // 300 gives 3, raised to 5, so five coins carry 1 each.
        _totalCoinValue = _killZOmbieValue / 100.0f;
        if (_totalCoinValue < 5.0f)
        {
            _totalCoinValue = 5.0f;
        }
        for (int i = 0; i < _num; i++)
        {
            MusicManager.instance.PlayGameSound("DropCoin");
            // Each end point is offset on X and Z by values from
            // Extension.GetRandomFromNotContinueNum with the bounds shown; a _num of 0 spawns
            // nothing.
            Vector3 _endPos = new Vector3(_position.x + Extension.GetRandomFromNotContinueNum(-2.0f, -1.0f, 1.0f, 2.0f), _position.y, _position.z + Extension.GetRandomFromNotContinueNum(-2.0f, -1.0f, 1.0f, 2.0f));
            GameRunPanel.instance.CoinFly(_endPos,_totalCoinValue / _num);
        }
    }

    public void SpawnEnegyPot(int _num,Vector3 _pos)
    {
        for (int i = 0; i < _num; i++)
        {
            Vector3 _endPos = new Vector3(_pos.x + Extension.GetRandomFromNotContinueNum(-2.0f, -1.0f, 1.0f, 2.0f), _pos.y, _pos.z + Extension.GetRandomFromNotContinueNum(-2.0f, -1.0f, 1.0f, 2.0f));
            GameRunPanel.instance.EnergyFly(_endPos);
        }
    }
}
