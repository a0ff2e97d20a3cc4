using UnityEngine;

// TryAllUrls: 某个地址请求成功时, 交出那次请求
public delegate void OneSuccessedHandler(WWW www);
