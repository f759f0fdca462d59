/*
 * Copies a target transform onto this camera's transform every LateUpdate, after other scripts
 * have moved the target that frame. With no tranModel it takes the target's world position and
 * rotation directly; otherwise it copies local poses onto tranChangeModel and tranChangeCamera and
 * takes its position from tranChangeCamera's resulting world position. Mirror mode flips the z of
 * the forward vector before building the rotation. The private draw helpers render debug lines and
 * cubes through Gizmos.
 */
using UnityEngine;


public class CameraController : MonoBehaviour
{
	public bool mirror = false;
	public Transform target;     // 在这里应用相机动作

	public Transform tranModel;  // 绘制坐标包含模型变换
	public Vector3 vecScale;     // 绘制坐标 Scale 变换
	public Transform tranChangeModel; // 绘制直接应用模型变换
	public Transform tranChangeCamera; // 绘制直接应用相机变换

	private GameObject objDrawChange; // 中间对象

	public void LateUpdate()
	{
		if (target != null && tranModel == null) {
			// 绘制坐标不包含模型变换
			Quaternion qua;
			// Flipping z mirrors across the XY plane, e.g. forward (0, 0, 1) becomes (0, 0, -1);
			// LookRotation rebuilds the rotation with world up, so the target's roll is not
			// carried over.
			if (mirror) {
				Vector3 vec = target.forward;
				vec.z = -vec.z;
				qua = Quaternion.LookRotation(vec);
			} else {
				qua = target.rotation;
			}

			transform.position = target.position;
			transform.rotation = qua;
		} else if (target != null) {
			// Copying the local poses makes tranChangeCamera's world position combine the target's
			// local pose with whatever transforms parent tranChangeCamera.
			if (tranChangeModel != null) {
				tranChangeModel.localPosition = tranModel.localPosition;
				tranChangeModel.localRotation = tranModel.localRotation;
			}
			if (tranChangeCamera != null) {
				tranChangeCamera.localPosition = target.localPosition;
				tranChangeCamera.localRotation = target.localRotation;
			}
			
			Quaternion qua;
			if (mirror) {
				Vector3 vec = tranChangeCamera.forward;
				vec.z = -vec.z;
				qua = Quaternion.LookRotation(vec);
			} else {
				qua = target.rotation;
			}
			
			transform.position = tranChangeCamera.position;
			transform.rotation = qua;		
		}
	}

	private void OnDrawGizmos()
	{
	}
	
	private void DrawLine(Vector3 vecStart, Vector3 vecDest, Color colorCur)
	{
        Gizmos.color = colorCur;
        Gizmos.DrawLine(vecStart, vecDest);
	}
	
	private void DrawCube(Vector3 vecCenter, Vector3 vecSize, Color colorCur)
	{
        Gizmos.color = colorCur;
        Gizmos.DrawCube(vecCenter, vecSize);
	}

	private void DrawChangeCamera()
	{
		if (tranChangeCamera != null) {
			if (objDrawChange == null) {
				objDrawChange = new GameObject();
				objDrawChange.name = "DrawChange";
			}
			objDrawChange.transform.position = tranChangeCamera.position;
			
			Quaternion qua;
			if (mirror) {
				Vector3 vec = tranChangeCamera.forward;
				vec.z = -vec.z;
				qua = Quaternion.LookRotation(vec);
			} else {
				qua = target.rotation;
			}
			
			objDrawChange.transform.rotation = qua;

			Vector3 vecStart = tranChangeCamera.position;
			Vector3 vecDest = vecStart - objDrawChange.transform.forward * 10.0f;
		
			DrawLine(vecStart, vecDest, Color.yellow);
			DrawCube(vecStart, Vector3.one * 0.2f, Color.yellow);
		}
	}
	
	private void DrawMatrixChange()
	{
		if (tranModel != null) {
			Matrix4x4 matrix4x4CurModel = tranModel.localToWorldMatrix;
			// The scale is applied before the model matrix, so the target's local position is
			// scaled by vecScale and then placed by tranModel's world transform.
			Matrix4x4 matrix4x4Cur = matrix4x4CurModel * Matrix4x4.Scale(vecScale);
			
			Vector3 vecStart = matrix4x4Cur.MultiplyPoint(target.localPosition); // 局部转换到世界
			Vector3 vecDest = vecStart + target.forward * 10.0f;
			
			DrawLine(vecStart, vecDest, Color.blue);
			DrawCube(vecStart, Vector3.one * 0.2f, Color.blue);
		}
	}

}
