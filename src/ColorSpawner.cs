/*
 * Holds serializable per-cube records of position, rotation, power and color and kind indices;
 * both index fields start at -1 until assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorSpawner : MonoBehaviour {

    public List<Cube> cubeinfo = new List<Cube>();
    //种类
    public int PoolIndex = -1;
    //颜色索引
    public int PrefabIndex = -1;

}

[System.Serializable]
public class Cube
{
    //位置
    public Vector3 CubePosition;
    //方向
    public Quaternion CubeRotation;
    //力量
    public int CubePower;
    //颜色
    public int PrefabIndex = -1;
    //种类
    public int PoolIndex = -1;
}
