namespace MyLibs
{
    /// <summary>
    /// The ad-config service; Retrofit builds it on the endpoint SEVER_END_POINT + PATH_API.
    /// </summary>
    public interface IHttpBinInterface
    {
        [Retrofit.Get("{identifier}")]
        UniRx.IObservable<HttpBinResponse> Get(string identifier);
    }
}
