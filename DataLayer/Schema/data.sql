-- The Identity roles that users are given (names in DataLayer/Utils/Constant.cs and the fleet's plain users).
INSERT INTO "AspNetRoles" ("Name", "NormalizedName", "ConcurrencyStamp")
SELECT v, upper(v), md5(v) FROM unnest(ARRAY['Admin', 'Driver', 'ServiceManager', 'User']) AS v
WHERE NOT EXISTS (SELECT 1 FROM "AspNetRoles" r WHERE r."NormalizedName" = upper(v));
