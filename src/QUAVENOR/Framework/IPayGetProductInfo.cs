/*
 * Product info query results: a JSON string on success, a message on failure.
 */
namespace QUAVENOR.Framework;

public interface IPayGetProductInfo
{
	void GetProductInfosSuccess(string json);

	void GetProductInfosFail(string message);
}
