// Stand-in for Retrofit (Unity port): turns an interface of [Get] methods into real HTTP GETs whose JSON bodies arrive through UniRx observables.
using System;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using UniRx;

namespace Retrofit
{
    [AttributeUsage(AttributeTargets.Method)]
    public class GetAttribute : Attribute
    {
        public GetAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }

    public class RetrofitAdapter
    {
        private readonly string endpoint;

        private RetrofitAdapter(string endpoint)
        {
            this.endpoint = endpoint;
        }

        public T Create<T>()
        {
            if (!typeof(T).IsInterface) throw new ArgumentException(typeof(T) + " is not an interface");
            T service = DispatchProxy.Create<T, RestProxy>();
            ((RestProxy)(object)service).endpoint = endpoint;
            return service;
        }

        public class Builder
        {
            private string endpoint;

            public Builder SetEndpoint(string url)
            {
                endpoint = url;
                return this;
            }

            public RetrofitAdapter Build()
            {
                if (string.IsNullOrEmpty(endpoint)) throw new InvalidOperationException("Endpoint may not be null or empty");
                return new RetrofitAdapter(endpoint);
            }
        }
    }

    internal class RestProxy : DispatchProxy
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private static readonly MethodInfo getMethod = typeof(RestProxy).GetMethod("Get", BindingFlags.Static | BindingFlags.NonPublic);

        internal string endpoint;

        protected override object Invoke(MethodInfo method, object[] args)
        {
            GetAttribute get = method.GetCustomAttribute<GetAttribute>();
            if (get == null) throw new NotSupportedException(method.Name + " has no [Get] attribute");
            Type returnType = method.ReturnType;
            if (!returnType.IsGenericType || returnType.GetGenericTypeDefinition() != typeof(UniRx.IObservable<>))
                throw new NotSupportedException(method.Name + " must return UniRx.IObservable<T>");

            string path = get.Value ?? "";
            ParameterInfo[] parameters = method.GetParameters();
            for (int i = 0; i < parameters.Length; i++)
            {
                string name = parameters[i].Name;
                string value = Uri.EscapeDataString(args[i] == null ? "" : args[i].ToString());
                path = path.Replace("{" + name + "}", value);
            }
            Match missing = Regex.Match(path, @"\{[^}]*\}");
            if (missing.Success) throw new ArgumentException("No argument fills " + missing.Value + " in " + method.Name);

            string url = endpoint.TrimEnd('/') + "/" + path.TrimStart('/');
            return getMethod.MakeGenericMethod(returnType.GetGenericArguments()[0]).Invoke(null, new object[] { url });
        }

        // Cold: each subscription makes its own request, on the subscribing thread.
        private static UniRx.IObservable<T> Get<T>(string url)
        {
            return Observable.Create<T>(observer =>
            {
                T result;
                try
                {
                    using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, url)))
                    {
                        if (!response.IsSuccessStatusCode)
                            throw new HttpRequestException("GET " + url + " answered " + (int)response.StatusCode + " " + response.ReasonPhrase);
                        string body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        result = JsonConvert.DeserializeObject<T>(body);
                    }
                }
                catch (Exception e)
                {
                    observer.OnError(e);
                    return null;
                }
                observer.OnNext(result);
                observer.OnCompleted();
                return null;
            });
        }
    }
}
