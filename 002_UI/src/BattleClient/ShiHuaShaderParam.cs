/*
 * Unity component that only carries a main color and an add color as public fields.
 */
using UnityEngine;

namespace BattleClient
{
    public class ShiHuaShaderParam : MonoBehaviour
    {
        public Color mainColor;
        public Color addColor;
    }
}
