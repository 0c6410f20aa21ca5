-- Seed of the center server stand-in's database: the tables and columns that POS reads and writes,
-- a few rows each.
create table t_Brand (F_BrandNum varchar(10) primary key, F_BrandName varchar(50));
insert into t_Brand values ('B01', '自有品牌');
insert into t_Brand values ('B02', '联营品牌');
insert into t_Brand values ('B03', '特卖品牌');

create table t_TypeParent (F_TypeParentNum varchar(10) primary key, F_TypeParent varchar(50));
insert into t_TypeParent values ('P1', '服装');
insert into t_TypeParent values ('P2', '鞋类');

create table t_TypeGroup (F_TypeGroupNum varchar(10) primary key, F_TypeGroup varchar(50));
insert into t_TypeGroup values ('G1', '男装');
insert into t_TypeGroup values ('G2', '女装');

create table t_Type (F_TypeNum varchar(10) primary key, F_TypeName varchar(50));
insert into t_Type values ('T1', '上衣');
insert into t_Type values ('T2', '裤子');

create table t_Style (F_StyleNum varchar(10) primary key, F_StyleName varchar(50));
insert into t_Style values ('S1', '休闲');
insert into t_Style values ('S2', '正装');

create table t_Color (F_ColorNum varchar(10) primary key, F_ColorName varchar(50));
insert into t_Color values ('C1', '黑色');
insert into t_Color values ('C2', '白色');

create table t_PromSale (FAID integer primary key, FPromCon varchar(50), FCon1Flag bit, FCon1Qty decimal, FMode3Dis decimal, FMode4Price decimal, FGrad integer);
insert into t_PromSale values (1, '满两件九折', 1, 2, 0.9, null, 2);
insert into t_PromSale values (2, '特价', 0, null, null, 99, 1);

create table t_PromSaleGoods (FID integer primary key, FAID integer, FGoodsNum varchar(20));
insert into t_PromSaleGoods values (1, 1, 'A1001');
insert into t_PromSaleGoods values (2, 2, 'A1002');

create table t_PromSaleDept (FID integer primary key, FAID integer, FShopNum varchar(10));
insert into t_PromSaleDept values (1, 1, '0001');
insert into t_PromSaleDept values (2, 2, '0001');

create table t_Shop (F_ShopNum varchar(10) primary key, F_ShopName varchar(50), F_Address varchar(100));
insert into t_Shop values ('0001', '一号店', '中山路1号');
insert into t_Shop values ('0002', '二号店', '人民路2号');

create table t_PosParm (F_ID integer primary key, F_ServerTime bit, F_VIPTowDis bit, F_Decimal integer, F_TinyFlag integer);
insert into t_PosParm values (1, 1, 0, 1, 0);

create table t_VIPType (F_VIPTypeNum varchar(10) primary key, F_VIPType varchar(50));
insert into t_VIPType values ('V1', '普通会员');
insert into t_VIPType values ('V2', '金卡会员');

create table t_PromOtherGoods (FID integer primary key, FAID integer, FGoodsNum varchar(20), FPrice decimal);
insert into t_PromOtherGoods values (1, 2, 'A1003', 50);

create table t_PromSale5Goods (FID integer primary key, FAID integer, FGoodsNum varchar(20), FNum integer, FDis decimal);
insert into t_PromSale5Goods values (1, 1, 'A1001', 3, 0.5);

create table t_PromSale6Goods (FID integer primary key, FAID integer, FBrandNum varchar(10), FQty integer, FDis decimal);
insert into t_PromSale6Goods values (1, 1, 'B01', 5, 0.8);

create table t_Pos (F_BillNum varchar(20) primary key, F_Date datetime, F_Total decimal);

create table t_PosGoods (F_ID integer primary key, F_BillNum varchar(20), F_GoodsNum varchar(20), F_Qty integer, F_Price decimal);

-- The center's data changes: sp_TestNewData reports those of a shop after a date.
create table t_NewData (F_ID integer primary key, F_ShopNum varchar(10), F_Date datetime, F_Data varchar(50));
insert into t_NewData values (1, '0001', '2026-12-01 08:00:00', 't_Brand');
insert into t_NewData values (2, '0001', '2026-12-10 08:00:00', 't_PromSale');
insert into t_NewData values (3, '0002', '2026-12-12 08:00:00', 't_Shop');
