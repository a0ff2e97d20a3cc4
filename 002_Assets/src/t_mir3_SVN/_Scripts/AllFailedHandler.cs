using System.Collections.Generic;
using UnityEngine;

// TryAllUrls: 所有地址都失败时, 交出每次失败的请求
public delegate void AllFailedHandler(List<WWW> failed);
