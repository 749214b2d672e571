/*
 * Internal enum naming three expression property kinds.
 */
using Vortex.SceneGraph;

namespace Vortex.Data
{
	enum ExpressionPropertyType
	{
		/// <summary>
		/// Zero value, so unset fields read Unknown.
		/// </summary>
		Unknown,
		Property,
		Indexer
	}
}
