// Stand-in for melveLia's Math3D 4x4 matrix (not served by any registry): 16 floats row by row,
// read by [row, col], multiplied with the standard matrix product.

namespace melveLia.Math3D
{
	public sealed class Matrix4
	{
		private readonly float[] mValues;

		/// <summary>Creates the matrix from its 16 values, row by row.</summary>
		public Matrix4(
			float m00, float m01, float m02, float m03,
			float m10, float m11, float m12, float m13,
			float m20, float m21, float m22, float m23,
			float m30, float m31, float m32, float m33)
		{
			mValues = new float[]
			{
				m00, m01, m02, m03,
				m10, m11, m12, m13,
				m20, m21, m22, m23,
				m30, m31, m32, m33
			};
		}

		private Matrix4(float[] values)
		{
			mValues = values;
		}

		public float this[int row, int col]
		{
			get { return mValues[row * 4 + col]; }
		}

		public static Matrix4 operator *(Matrix4 a, Matrix4 b)
		{
			float[] r = new float[16];
			for (int row = 0; row < 4; row++)
			{
				for (int col = 0; col < 4; col++)
				{
					float sum = 0;
					for (int k = 0; k < 4; k++)
					{
						sum += a.mValues[row * 4 + k] * b.mValues[k * 4 + col];
					}
					r[row * 4 + col] = sum;
				}
			}
			return new Matrix4(r);
		}
	}
}
