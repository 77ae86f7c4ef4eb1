/*
 * Request kinds: None is 0, the default, and Request is 1.
 */
namespace TordeLin
{    
    public enum RequestId
    {
        None,
        Request,        
    };
}
